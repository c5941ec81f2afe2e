/// <summary>
/// Fires as Turret1 does with index 3 and turret3Interval, and plays the flame-thrower clip after
/// each shot.
/// </summary>
public class Turret3 : Turret1 {

	public AudioController audioController;
	
	protected override int Position { get { return 3; } }
	
	protected override float[] Intervals { get { return Settings.turret3Interval; } }
	
	protected override void Fired () {
		audioController.PlayClip(AudioController.ClipName.flameThrower);
	}
}
