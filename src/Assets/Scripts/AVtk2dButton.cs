/*
 * Button base that exposes its tk2dUIItem, plus a toggle that swaps its tk2dSprite between the
 * original sprite and selectedImage on each click.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dUIItem))]
public class AVtk2dButton : MonoBehaviour {

	public tk2dUIItem UIItem { get { return GetComponent<tk2dUIItem>(); } }
}

public class AVtk2dSelectButton : AVtk2dButton {

	public string selectedImage;
	
	string defaultImage;
	bool selected;
	
	void Start(){
		UIItem.OnClick += Clicked;
	}
	
	void Clicked(){
		SetSelected(!selected);
	}
	
	public void SetSelected(bool selected){
		this.selected = selected;
		
		if(selected){
			// The original sprite name is captured only on the first selection, so deselecting
			// before that changes nothing.
			if(defaultImage == null)
				defaultImage = this.GetComponent<tk2dSprite>().CurrentSprite.name;
			
			this.GetComponent<tk2dSprite>().SetSprite(selectedImage);
		}
		else{
			if(defaultImage != null)
				this.GetComponent<tk2dSprite>().SetSprite(defaultImage);
		}
	}

	internal bool IsSelected ()
	{
		return selected;
	}
}
