/*
 * Shows baron on sprites at index up to level and baroff on the rest; level 2 lights the first
 * three.
 */
using UnityEngine;

public class LevelBar : MonoBehaviour
{
   public tk2dSprite[] sprites;

   public void SetLevel(int level)
   {
      for (int i = 0; i < this.sprites.Length; i++)
      {
         this.sprites[i].SetSprite((i <= level ? "baron" : "baroff"));
      }
   }
}
