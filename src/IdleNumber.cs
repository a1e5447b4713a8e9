using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class IdleNumber
{
	/// <summary>
	/// Index 0 holds the units group, and index i holds the multiple of 1000^i. The field is
	/// public, so it is serialized with the object.
	/// </summary>
	public List<int> threeDigitValues = new List<int>();
	
	public IdleNumber()
	{
		threeDigitValues.Add(0);
	}
	
	public IdleNumber(int n)
	{
		// Values up to 999, negatives included, are stored as a single group without conversion.
		// StringVersionC depends on this to show a negative single group as "N/A".
		if (n <= 999)
		{
			threeDigitValues.Add(n);
		}
		else
		{
			setFromDouble(n);
		}
	}
	
	
	public IdleNumber(double d)
	{
		// Negative input is clamped to zero before the group list is built.
		if (d < 0)
		{
			d = 0;
		}
		setFromDouble(d);
	}
	
	public IdleNumber(IdleNumber n)
	{
		// Makes a copy by value: it starts at zero and adds n's double value, so the new object
		// has its own list.
		threeDigitValues.Add(0);
		AddNumber(n);
	}
	
	public IdleNumber(List<int> threeDigts)
	{
		// Keeps the caller's list reference. Arithmetic replaces the list through setFromDouble,
		// but SetToZero clears it in place, and the caller sees that change.
		threeDigitValues = threeDigts;
	}
	
	public bool isValid()
	{
		foreach (int threeDigit in threeDigitValues)
		{
			if (threeDigit < 0 || threeDigit > 999)
			{
				return false;
			}
		}
		return true;
	}
	
	
	/// <summary>
	/// Returns only the lowest group, e.g. 567 for [567, 234, 1].
	/// </summary>
	public int GetThreeDigitInt()
	{
		return threeDigitValues[0];
	}
	
	
	public void SetToZero()
	{
		threeDigitValues.Clear();
		threeDigitValues.Add(0);
	}
	
	
	public string StringVersionA()
	{
		string theString;
		
		if (threeDigitValues.Count == 1)
		{
			theString = threeDigitValues[0].ToString();
		}
		else
		{
			// Shows the top group, then the next group as three decimals, then the suffix. For
			// [567, 234, 1], 0.234 formats as "0.234", Substring(2) drops the leading zero and the
			// separator to leave "234", and the result is "1.234m".
			theString = threeDigitValues[threeDigitValues.Count-1] + "." + 
				string.Format("{0:#,0.000}", (float)threeDigitValues[threeDigitValues.Count-2]/1000).Substring(2) + 
					threeDigitDesignator(threeDigitValues.Count - 1);
		}
		
		return theString;
	}
	
	public string StringVersionC()
	{
		if (threeDigitValues.Count == 1 && threeDigitValues[0] < 0)
		{
			return "N/A";
		}
		string theString;
		
		if (threeDigitValues.Count == 1)
		{
			theString = threeDigitValues[0].ToString();
		}
		else if (threeDigitValues[threeDigitValues.Count-2] >= 950)
		{
			theString = (threeDigitValues[threeDigitValues.Count-1]+1) + ".0" + threeDigitDesignator(threeDigitValues.Count - 1);
		}
		else
		{
			// Uses the same scheme as StringVersionA with one decimal: [0, 234, 1] gives "1.2m".
			theString = threeDigitValues[threeDigitValues.Count-1] + "." + 
				string.Format("{0:#,0.0}", (float)threeDigitValues[threeDigitValues.Count-2]/1000).Substring(2) + 
					threeDigitDesignator(threeDigitValues.Count - 1);
		}
		
		return theString;
	}
	
	public string StringVersionB()
	{
		// Shows the top group and its suffix and drops everything below: [567, 234, 1] gives "1m".
		return threeDigitValues[threeDigitValues.Count-1] + threeDigitDesignator(threeDigitValues.Count - 1);
	}
	
	private string threeDigitDesignator(int threeDigitCount)
	{
		// Maps the index of the top group to its suffix. Index 0 has no suffix, counts above 101
		// get "?#", and negative counts fall through to an empty string.
		switch(threeDigitCount)
		{
		case 0:
			return string.Empty;
		case 1: // 1,000
			return "k";
		case 2: // 1,000,000
			return "m";
		case 3: // 1,000,000,000
			return "b";
		case 4: // 1,000,000,000,000
			return "t";
		case 5: // 1,000,000,000,000,000
			return "q";
		case 6:
			return "Q";
		case 7:
			return "s";
		case 8:
			return "S";
		case 9:
			return "o";
		case 10:
			return "n";
		case 11:
			return "D";
		case 12:
			return "uD";
		case 13:
			return "dD";
		case 14:
			return "tD";
		case 15:
			return "qD";
		case 16:
			return "QD";
		case 17:
			return "sD";
		case 18:
			return "SD";
		case 19:
			return "oD";
		case 20:
			return "nD";
		case 21:
			return "V";
		case 22:
			return "uV";
		case 23:
			return "dV";
		case 24:
			return "tV";
		case 25:
			return "qV";
		case 26:
			return "QV";
		case 27:
			return "sV";
		case 28:
			return "SV";
		case 29:
			return "oV";
		case 30:
			return "nV";
		case 31:
			return "T";
		case 32:
			return "uT";
		case 33:
			return "dT";
		case 34:
			return "tT";
		case 35:
			return "qT";
		case 36:
			return "QT";
		case 37:
			return "sT";
		case 38:
			return "ST";
		case 39:
			return "oT";
		case 40:
			return "nT";
		case 41:
			return "Qd";
		case 42:
			return "uQd";
		case 43:
			return "dQd";
		case 44:
			return "tQd";
		case 45:
			return "qQd";
		case 46:
			return "QQd";
		case 47:
			return "sQd";
		case 48:
			return "SQd";
		case 49:
			return "oQd";
		case 50:
			return "nQd";
		case 51:
			return "QD";
		case 52:
			return "uQD";
		case 53:
			return "dQD";
		case 54:
			return "tQD";
		case 55:
			return "qQD";
		case 56:
			return "QQD";
		case 57:
			return "sQD";
		case 58:
			return "SQD";
		case 59:
			return "oQD";
		case 60:
			return "nQD";
		case 61:
			return "Sd";
		case 62:
			return "uSd";
		case 63:
			return "dSd";
		case 64:
			return "tSd";
		case 65:
			return "qSd";
		case 66:
			return "QSd";
		case 67:
			return "sSd";
		case 68:
			return "SSd";
		case 69:
			return "oSd";
		case 70:
			return "nSd";
		case 71:
			return "SD";
		case 72:
			return "uSD";
		case 73:
			return "dSD";
		case 74:
			return "tSD";
		case 75:
			return "qSD";
		case 76:
			return "QSD";
		case 77:
			return "sSD";
		case 78:
			return "SSD";
		case 79:
			return "oSD";
		case 80:
			return "nSD";
		case 81:
			return "Od";
		case 82:
			return "uOd";
		case 83:
			return "dOd";
		case 84:
			return "tOd";
		case 85:
			return "qOd";
		case 86:
			return "QOd";
		case 87:
			return "sOd";
		case 88:
			return "SOd";
		case 89:
			return "oOd";
		case 90:
			return "nOd";
		case 91:
			return "Nd";
		case 92:
			return "uNd";
		case 93:
			return "dNd";
		case 94:
			return "tNd";
		case 95:
			return "qNd";
		case 96:
			return "QNd";
		case 97:
			return "sNd";
		case 98:
			return "SNd";
		case 99:
			return "oNd";
		case 100:
			return "nNd";
		case 101:
			return "C";
		default:
			if (threeDigitCount > 101)
			{
				return "?#"; 
			}
			return string.Empty;
		}
	}
	
	public void AddNumber(int n)
	{
		// The sum is computed as a double, so values above double precision lose their low-order
		// groups to rounding.
		setFromDouble(toDouble() + n);
	}
	
	
	
	public void AddNumber(double d)
	{
		setFromDouble(toDouble() + d);
	}
	
	
	
	public void AddNumber(IdleNumber num)
	{
		// A null argument leaves the value unchanged.
		if (num == null)
		{
			return;
		}
		setFromDouble(toDouble() + num.toDouble());
	}
	
	
	public bool IsGreaterThanOrEqualTo(double number)
	{
		return toDouble() >= number;
	}
	
	public bool IsGreaterThanOrEqualTo(IdleNumber num)
	{
		// Works on a copy so this value is not changed. SubtractNumber returns true exactly when
		// num is not larger, and the reduced copy is then discarded.
		IdleNumber thisCopy = new IdleNumber();
		thisCopy.AddNumber(this);
		return thisCopy.SubtractNumber(num);
	}
	
	
	public IdleNumber GetMultipliedBy(int num)
	{
		// Copies first so the receiver is left untouched.
		IdleNumber newIdleNum = new IdleNumber(this);
		newIdleNum.MultiplyBy(num);
		return newIdleNum;
	}
	
	public IdleNumber GetMultipliedBy(float num)
	{
		IdleNumber newIdleNum = new IdleNumber(this);
		newIdleNum.MultiplyBy(num);
		return newIdleNum;
	}
	
	public IdleNumber GetMultipliedBy(IdleNumber num)
	{
		IdleNumber newIdleNum = new IdleNumber(this);
		newIdleNum.MultiplyBy(num);
		return newIdleNum;
	}
	
	
	public void MultiplyBy(double d)
	{
		setFromDouble(toDouble() * d);
	}
	
	public void MultiplyBy(float f)
	{
		double outcome = toDouble() * f;
		setFromDouble(outcome);
	}
	
	
	public void MultiplyBy(IdleNumber num)
	{
		double outcome = toDouble() * num.toDouble();
		setFromDouble(outcome);
	}
	
	
	public void setFromDouble(double d)
	{
		// Zero gets the single group [0] because the loop below would otherwise produce an empty
		// list.
		if (d == 0)
		{
			threeDigitValues = new List<int> {0};
		}
		else
		{
			threeDigitValues = new List<int>();
			int threeDigitCount = 1;
			// Each pass takes d modulo 1000^k to isolate the lowest remaining group, divides it by
			// 1000^(k-1) and subtracts it from d. For 1234567 this yields 567, then 234000/1000 =
			// 234, then 1000000/1000000 = 1. Each group is rounded, so 1500.6 becomes [501, 1]. A
			// negative non-zero d skips the loop and leaves an empty list.
			while (d > 0)
			{
				double moduloOutcome = d % System.Math.Pow(1000, threeDigitCount);
				threeDigitValues.Add((int)System.Math.Round(moduloOutcome/System.Math.Pow(1000, threeDigitCount - 1)));
				d -= moduloOutcome;
				threeDigitCount++;
			}
		}
		
	}
	
	public double toDouble()
	{
		double outcome = 0;
		for (int threeDigitCount = 0; threeDigitCount < threeDigitValues.Count; threeDigitCount++)
		{
			outcome += threeDigitValues[threeDigitCount] * System.Math.Pow(1000, threeDigitCount);
		}
		// A negative sum is replaced with double.MaxValue rather than returned.
		if (outcome < 0)
		{
			outcome = double.MaxValue;
		}
		return outcome;
	}
	
	
	public void SubtractNumber(double d)
	{
		// Clamps the result at zero instead of letting it go negative.
		setFromDouble(System.Math.Max(0, toDouble() - d));
	}
	public bool SubtractNumber(IdleNumber num)
	{
		double newNum = toDouble();
		double otherNum = num.toDouble();
		// Subtracts only when the result stays non-negative. Otherwise the value is left unchanged
		// and false is returned.
		if (otherNum <= newNum)
		{
			setFromDouble(newNum - otherNum);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public float PercentageOf(IdleNumber biggerNum)
	{
		// Returns the ratio as a float, e.g. 250 of 1000 gives 0.25, not 25.
		return (float)(toDouble() / biggerNum.toDouble());
	}
	
	public IdleNumber GetDividedBy(double d)
	{
		return new IdleNumber(toDouble() / d);
	}
	
	public IdleNumber GetDividedBy(IdleNumber smallerNum)
	{
		IdleNumber result = new IdleNumber(toDouble() / smallerNum.toDouble());
		return result;
	}
	
	public IdleNumber DivideBySixDigits(IdleNumber smallerNum)
	{
		// Uses only the two lowest groups of each operand: [500, 2] divided by [0, 1] is 2500 /
		// 1000, truncated to 2. The quotient is at least 1, and quotients above 999 are split into
		// two groups, e.g. 2500 becomes [500, 2].
		float top = this.threeDigitValues[0];
		if (this.threeDigitValues.Count > 1)
		{
			top += this.threeDigitValues[1] * 1000;
		}
		float bottom = smallerNum.threeDigitValues[0];
		if (smallerNum.threeDigitValues.Count > 1)
		{
			bottom += smallerNum.threeDigitValues[1] * 1000;
		}
		int quotient = Mathf.Max(1, (int)(top/bottom));
		IdleNumber result = new IdleNumber();
		if (quotient > 999)
		{
			result.threeDigitValues = new List<int> {quotient % 1000, quotient/1000};
		}
		else
		{
			result = new IdleNumber(quotient);
		}
		return result;
	}
	
	
	
	public static int TriNum(int i)
	{
		// Sums 1 through i by recursion, e.g. TriNum(4) = 4 + 3 + 2 + 1 = 10.
		if (i == 0)
		{
			return 0;
		}
		if (i == 1)
		{
			return 1;
		}
		return i + TriNum(i-1);
	}
	
	
	public static string FormatTime(double seconds)
	{
		// A unit is emitted only when strictly more than one of it remains, and the remainder
		// carries down. 3725 gives "1h 2m 5s", but exactly 3600 gives "60m 0s" because 3600 / 3600
		// is not greater than 1.
		string outcome = string.Empty;
		double newSeconds = seconds;
		double testNumber = seconds / 60 / 60 / 24;
		if (testNumber > 1)
		{
			outcome += (int)testNumber + "d ";
			newSeconds %= (60 * 60 * 24);
		}
		testNumber = newSeconds / 60 / 60;
		if (testNumber > 1)
		{
			outcome += (int)testNumber + "h ";
			newSeconds %= (60 * 60);
		}
		testNumber = newSeconds / 60;
		if (testNumber > 1)
		{
			outcome += (int)testNumber + "m ";
			newSeconds %= 60;
		}
		outcome += string.Format("{0:#,0}", newSeconds) + "s";
		return outcome;
	}
	
	public static string FormatTimeB(double seconds)
	{
		// Returns as soon as the largest unit above one is found, so 3725 gives "1h " and 90000
		// gives "1d ". Only values of a minute or less reach the seconds branch, which shows one
		// decimal.
		string outcome = string.Empty;
		double newSeconds = seconds;
		double testNumber = seconds / 60 / 60 / 24;
		if (testNumber > 1)
		{
			outcome += (int)testNumber + "d ";
			newSeconds %= (60 * 60 * 24);
			return outcome;
		}
		testNumber = newSeconds / 60 / 60;
		if (testNumber > 1)
		{
			outcome += (int)testNumber + "h ";
			newSeconds %= (60 * 60);
			return outcome;
		}
		testNumber = newSeconds / 60;
		if (testNumber > 1)
		{
			outcome += (int)testNumber + "m ";
			newSeconds %= 60;
			return outcome;
		}
		outcome += string.Format("{0:#,0.0}", newSeconds) + "s";
		return outcome;
	}
	
	
	public static double PowerA(double a, double b) 
	{
		// Takes the upper 32 bits of a's IEEE 754 bit pattern and scales their offset from a fixed
		// constant by b. It then builds a double with the result as the upper 32 bits and zero as
		// the lower 32 bits.
		int tmp = (int)(System.BitConverter.DoubleToInt64Bits(a) >> 32);
		int tmp2 = (int)(b * (tmp - 1072632447) + 1072632447);
		return System.BitConverter.Int64BitsToDouble(((long)tmp2) << 32);
	} 
}
