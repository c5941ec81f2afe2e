/// <summary>
/// Fires as Turret1 does, using index 4 and turret4Interval.
/// </summary>
public class Turret4 : Turret1 {

	protected override int Position { get { return 4; } }
	
	protected override float[] Intervals { get { return Settings.turret4Interval; } }
}
