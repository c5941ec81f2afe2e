/*
 * Static 2D math helpers: digit grouping for display, rotation about a point, distances, angles,
 * and a quadratic Bezier point.
 */
using UnityEngine;

public class AVMathFunctions {

	public static string NumberCoder(int yourNum, string seperater){
	
		string numbers3 = string.Empty+yourNum;
		int len = numbers3.Length;
		numbers3 = string.Empty;
		
		for(int j=0 ; j<len ; j++){
			// Adds the separator wherever the count of remaining digits is a multiple of three,
			// but not right after a leading minus. For example, -123456 with "," gives "-123,456",
			// and 1234 gives "1,234".
			if ((len-j)%3==0 && j!=0 && !(j==1 && yourNum<0))
				numbers3 += seperater;
			numbers3+=(string.Empty+yourNum).ToCharArray()[j];
		}
		
		return numbers3;
		
	}
	
	public static string NumberCoder(float yourNum, string seperater){
		// The cast truncates toward zero, so 1234.9 shows as "1,234".
		return NumberCoder((int)yourNum, seperater);
	}

	public static Vector2 RotatePoint(Vector2 p, Vector2 o, double d){
		// Converts degrees to radians; the point is turned counterclockwise by d degrees around o.
		float r = 0.01745329251994f;
		Vector2 v = new Vector2();
		p.x -= o.x;
		p.y -= o.y;
		v.x = (float)(p.x * System.Math.Cos(d*r) - p.y * System.Math.Sin(d*r)); 
		v.y =(float)(System.Math.Sin(d*r) * p.x + System.Math.Cos(d*r) * p.y);
		v.x += o.x;
		v.y += o.y;
		return v;
	}

	public static float DistanceBetweenPoints(Vector2 p1, Vector2 p2){
		double diffx = p1.x - p2.x;
		double diffy = p1.y - p2.y;
		return Mathf.Sqrt((float)(diffx*diffx + diffy*diffy));
	}
	
	public static double DistanceBetweenPointsSqr(Vector2 p1, Vector2 p2){
		double diffx = (p1.x - p2.x);
		double diffy = (p1.y - p2.y);
		return (diffx*diffx + diffy*diffy);
	}
	
	public static double AngleBetweenTwoPoints( Vector2 p1, Vector2 p2){
		if(p1.x == p2.x && p1.y == p2.y)
			return 0;
		
		// Gives the direction from p2 to p1 in degrees, within (-180, 180].
		return Mathf.Atan2(p1.y-p2.y , p1.x-p2.x) * 180/Mathf.PI;
	}

	internal static float RadiansToDegrees (float p){
		return (p/Mathf.PI)*180;
	}

	internal static float DegreesToRadians (float p){
		return (p*Mathf.PI)/180;
	}
	
	public static Vector2 bezierCurvePoint (Vector2 p1, Vector2 p2, Vector2 p3, float progress){
		
		// progress is a percent from 0 to 100. Each leg is interpolated, then the two results are
		// interpolated again.
		float t = progress/100;
		
		float xDiff1 = p2.x - p1.x;
		float yDiff1 = p2.y - p1.y;
		
		Vector2 pointOne = new Vector2(p1.x + xDiff1 * t, p1.y + yDiff1 * t);
		
		xDiff1 = p3.x - p2.x;
		yDiff1 = p3.y - p2.y;
		
		Vector2 pointTwo = new Vector2(p2.x + xDiff1 * t, p2.y + yDiff1 * t);
		
		xDiff1 = pointTwo.x - pointOne.x;
		yDiff1 = pointTwo.y - pointOne.y;
		
		return new Vector2(pointOne.x + xDiff1 * t, pointOne.y + yDiff1 * t);
	}

}
