/// <summary>
/// Fires as Turret1 does, using index 2 and turret2Interval.
/// </summary>
public class Turret2 : Turret1 {

	protected override int Position { get { return 2; } }
	
	protected override float[] Intervals { get { return Settings.turret2Interval; } }
}
