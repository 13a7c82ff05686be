/*
 * Static helpers for word wrapping, plane geometry on Points and raw coordinates, rounding,
 * percentage scaling, Unity random numbers and 0-255 colour conversion. Every method stands alone,
 * and the class keeps no state.
 */
using System;
using UnityEngine;

public class MyMath {
	// Return width formated string
	public static string WrapString(string msg, int width) {
		// The text is split on single spaces and rebuilt with newlines. outString tracks the
		// current line, and a word joins it only if the line length plus the word length is at
		// most width; the joining space is not counted. With width 5, "ab cd efgh" gives "ab
		// cd\nefgh".
		string[] words = msg.Split(' ');
		string fullString = string.Empty;
		string outString = string.Empty;
		
		for (int i = 0; i < words.Length; i++) {
			// Words of width+2 or more characters are cut into width-sized pieces instead.
			if (words[i].Length < (width + 2)) {
				if (i > 0) {
					if ((outString.Length+words[i].Length) <= width) {
						fullString = fullString+" "+words[i];
						outString = outString+" "+words[i];
					}
					else if ((outString.Length+words[i].Length) > width) {
						fullString = fullString+"\n"+words[i];
						outString = words[i];
					}
				}
				else {
					fullString = words[0];
					outString = fullString;
				}
			}
			else {
				// One piece for each width of the word and one for its rest.
				string[] partsOfWord = new string[words[i].Length / width + 1];
				int partOfWordCounter = 0;
				// With width 3, "abcdefg" fills "abc\n", "def\n" and "g". The tail "g" becomes the
				// current line, so following words can join it.
				while (words[i].Length > width) { 	
					partsOfWord[partOfWordCounter] = words[i].Substring(0,width)+"\n";
					words[i] = words[i].Substring(width);
					partOfWordCounter++;
					if (words[i].Length <= width) {
						partsOfWord[partOfWordCounter] = words[i];
						outString = partsOfWord[partOfWordCounter];
					}
				}
				// A cut word always starts on a fresh line, even when it is the first word.
				fullString = fullString+"\n";
				for (int j = 0; j < partOfWordCounter+1; j++) {
					fullString = fullString + partsOfWord[j];
				}
			}
		}
		return fullString;
	}

	public static double RadToDeg(double rad) {
		return rad*(180/Math.PI);
	}
	
	public static double DegToRad(double deg) {
		return deg*(Math.PI/180);
	}
	
	/// <summary>
	/// Euclidean distance.
	/// </summary>
	public static double distPoints(double xa, double ya, double xb, double yb) {
		return Math.Sqrt(Math.Pow(xa-xb,2)+Math.Pow(ya-yb,2));
	}

	public static bool pointFromLine(double xa, double ya, double xb, double yb, double PointX, double PointY) {
		// True when the point lies within about 1 unit of segment AB. The two distances to the
		// ends add up to the segment length only on the segment.
		return Math.Abs(distPoints(PointX, PointY, xa, ya)+distPoints(PointX, PointY, xb, yb)-distPoints(xa, ya, xb, yb)) < 1;
	}

	public static double lengthPointToLine(double px, double py, double xa, double ya, double xb, double yb) {
		// Finds the foot of the perpendicular from P on line AB and rounds it to whole numbers. If
		// the foot is on the segment, that distance is returned; otherwise the distance to the
		// nearer endpoint is used. With A(0,0) and B(10,0), P(5,3) gives 3 and P(15,3) gives about
		// 5.83.
		double rx, ry;
		if (xa == xb) {
			rx = xa;
			ry = py;
		}
		else if (ya == yb) {
			rx = px;
			ry = ya;
		}
		else {
			rx = (xa*(Math.Pow(yb - ya, 2)) + px*Math.Pow(xb-xa,2) + (xb-xa)*(yb-ya)*(py-ya)) / (Math.Pow(yb-ya, 2)+Math.Pow(xb-xa,2));
			ry = (ya*Math.Pow(xb-xa,2) + py*Math.Pow(yb-ya,2) + (yb-ya)*(xb-xa)*(px-xa)) / (Math.Pow(xb-xa,2)+Math.Pow(yb-ya,2));
		}
		rx = Math.Round(rx);
		ry = Math.Round(ry);
		if (pointFromLine(xa, ya, xb, yb, rx, ry)) {
			return distPoints(px, py, rx, ry);
		}
		return Math.Min(distPoints(px, py, xa, ya), distPoints(px, py, xb, yb));
	}

	public static double round(double num, int decimals) {
		double g = Math.Pow(10, decimals);
		// Math.Round sends halves to the even neighbour, so round(0.125, 2) gives 0.12.
		return Math.Round(num*g)/g;
	}

	public static double getAngle(Point a, Point b, Point c)
	{
		double AB_x = a.x - b.x;
		double AB_y = a.y - b.y;
		double CB_x = c.x - b.x;
		double CB_y = c.y - b.y;
		double dot = AB_x * CB_x + AB_y * CB_y;
		double cross = AB_x * CB_y - AB_y * CB_x;
		// Returns the signed angle at b from BA to BC, in radians in (-π, π]. For a(1,0), b(0,0),
		// c(0,1) it gives π/2.
		return Math.Atan2(cross, dot);
	}

	#region Angles

	#region Points In Line
	public static Point movePointInLine(Point from, Point to, double length, bool outFromLine = false)
	{
		// Moves from 'from' toward 'to' by length, stopping at 'to' unless outFromLine is set.
		// (0,0) toward (3,4) with length 10 gives (3,4), or (6,8) with outFromLine. Coincident
		// points give a default Point.
		double AB_x = to.x - from.x;
		double AB_y = to.y - from.y;
		double AB = Math.Sqrt(Math.Pow(AB_x, 2) + Math.Pow(AB_y, 2));
		if (AB != 0)
		{
			double newLength = length;
			if (AB < length && !outFromLine)
				newLength = AB;
			return new Point(from.x + (newLength * AB_x) / AB, from.y + (newLength * AB_y) / AB);
		}
		return new Point();
	}
	#endregion

	#endregion

	public static float random01() {
		// Integer Random.Range excludes the max, so the result runs from 0.00 to 0.99 in steps of
		// 0.01.
		float t = UnityEngine.Random.Range(0, 100);
        t/=100;
        return t;
    }

    public static int randomRange(int min, int max) {
        // max is exclusive.
        return UnityEngine.Random.Range(min, max);
    }


    public static Point rotatePoint(Point a, Point center, double radian)
    {
        Point result = new Point();
        // Rotates a around center and rounds to whole numbers: (1,0) around the origin by π/2
        // gives (0,-1).
        result.x = (int)Math.Round(center.x + (a.x - center.x) * Math.Cos(radian) + (a.y - center.y) * Math.Sin(radian));
        result.y = (int)Math.Round(center.y - (a.x - center.x) * Math.Sin(radian) + (a.y - center.y) * Math.Cos(radian));
        return result;
    }


    public static bool RectangleIntersect(Point a1, Point b1, Point a2, Point b2)
    {
        double minX1 = Math.Min(a1.x, b1.x);
        double minY1 = Math.Min(a1.y, b1.y);
        double maxX1 = Math.Max(a1.x, b1.x);
        double maxY1 = Math.Max(a1.y, b1.y);

        double minX2 = Math.Min(a2.x, b2.x);
        double minY2 = Math.Min(a2.y, b2.y);
        double maxX2 = Math.Max(a2.x, b2.x);
        double maxY2 = Math.Max(a2.y, b2.y);
        // Corners may come in any order. The strict comparisons mean rectangles that only share an
        // edge do not intersect.
        return (minX1 < maxX2 && maxX1 > minX2 && maxY1 > minY2 && minY1 < maxY2);
    }


    public static double calcPercent(double value, double persent)
    {
        // 200 with 50 gives 300, and 200 with -20 gives 160.
        return value * (1.0 + persent / 100.0);
    }

    public static int round(double value)
    {
        // Halves go to the even neighbour: 2.5 gives 2 and 3.5 gives 4.
        return (int)Math.Round(value);
    }

    public static Color convertColor(long color)
    {
        byte[] bytes = BitConverter.GetBytes(color);
        // On little-endian platforms byte 0 is the lowest, so the low 32 bits are read as
        // 0xRRGGBBAA.
        return convertColor(bytes[3], bytes[2], bytes[1], bytes[0]);
    }

    public static Color convertColor(float r, float g, float b, float a)
    {
        // Maps 0-255 channel values to Unity's 0-1 range.
        return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
    }
}
