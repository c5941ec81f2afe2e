using UnityEngine;

// Shows the stats and continues to the shop as LevelFailedScreen does.
public class LevelCompleteScreen : LevelFailedScreen {
	
	public void SetStars(int stars){
		if(stars > Settings.record[Settings.level]){
			Settings.record[Settings.level] = stars;
		}
		if(Settings.level == 0){
			Settings.completedTutorial = true;
		}
		if(Settings.statHits > 0 && Settings.statMiss == 0){
			Settings.levelsWith100Acc++;
		}
	}
}
