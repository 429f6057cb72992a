using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's large-number value: below 10^15 a plain double (exponent 0, so sums stay exact),
/// above it a mantissa in [1, 10) times ten to a whole exponent, so amounts grow past what a double
/// holds. Shown in a short form with suffixes (1.5K, 2.25M, 3aa).
/// </summary>
[Serializable]
public struct BigNumber : IComparable<BigNumber>
{
	static readonly string[] suffixes = { "", "K", "M", "B", "T" };

	[SerializeField] double m;
	[SerializeField] long e;

	public BigNumber(double value) : this(value, 0)
	{
	}

	/// <summary>Reads the form GetSaveFormat writes, "mantissa" or "mantissa e exponent".</summary>
	public BigNumber(string saveFormat)
	{
		var parts = saveFormat.Split('e');
		m = double.Parse(parts[0], CultureInfo.InvariantCulture);
		e = parts.Length > 1 ? long.Parse(parts[1], CultureInfo.InvariantCulture) : 0;
		Normalize();
	}

	BigNumber(double mantissa, long exponent)
	{
		m = mantissa;
		e = exponent;
		Normalize();
	}

	void Normalize()
	{
		if (m == 0 || double.IsNaN(m) || double.IsInfinity(m) || e < 15 && Math.Abs(m) * Math.Pow(10, e) < 1e15)
		{
			// A zero is never negative, so 0 - 0 shows "0".
			m = m == 0 ? 0 : m * Math.Pow(10, e);
			e = 0;
			return;
		}
		var shift = (long)Math.Floor(Math.Log10(Math.Abs(m)));
		m /= Math.Pow(10, shift);
		e += shift;
		if (Math.Abs(m) >= 10)
		{
			m /= 10;
			e++;
		}
	}

	double ToDouble() => m * Math.Pow(10, e);

	public string GetSaveFormat() => m.ToString("R", CultureInfo.InvariantCulture) + "e" + e.ToString(CultureInfo.InvariantCulture);

	/// <summary>The value without its fraction; past 15 digits there is none left to drop.</summary>
	public BigNumber FloorRoundedValue() => e >= 15 ? this : new BigNumber(Math.Floor(ToDouble()));

	/// <summary>Whole numbers below 1000, else three digits at most with K, M, B, T, then aa, ab, ...</summary>
	public string GetAmount()
	{
		if (Math.Abs(ToDouble()) < 1000)
			return Math.Floor(ToDouble()).ToString(CultureInfo.InvariantCulture);
		var exponent = e + (long)Math.Floor(Math.Log10(Math.Abs(m)));
		var group = exponent / 3;
		var digits = Math.Floor(m * Math.Pow(10, e - group * 3) * 100 + 1e-9) / 100;
		var suffix = group < suffixes.Length ? suffixes[group]
			: new string(new[] { (char)('a' + (group - suffixes.Length) / 26), (char)('a' + (group - suffixes.Length) % 26) });
		return digits.ToString("0.##", CultureInfo.InvariantCulture) + suffix;
	}

	public override string ToString() => GetAmount();

	public static implicit operator BigNumber(double value) => new BigNumber(value);

	public static explicit operator double(BigNumber value) => value.ToDouble();

	public static explicit operator float(BigNumber value) => (float)value.ToDouble();

	public static BigNumber operator +(BigNumber a, BigNumber b)
	{
		if (a.m == 0)
			return b;
		if (b.m == 0)
			return a;
		if (a.e < b.e)
			return b + a;
		return a.e - b.e > 17 ? a : new BigNumber(a.m + b.m / Math.Pow(10, a.e - b.e), a.e);
	}

	public static BigNumber operator -(BigNumber a) => new BigNumber(-a.m, a.e);

	public static BigNumber operator -(BigNumber a, BigNumber b) => a + -b;

	public static BigNumber operator *(BigNumber a, BigNumber b) => new BigNumber(a.m * b.m, a.e + b.e);

	public static BigNumber operator /(BigNumber a, BigNumber b) => new BigNumber(a.m / b.m, a.e - b.e);

	public int CompareTo(BigNumber other)
	{
		var sign = Math.Sign(m);
		if (sign != Math.Sign(other.m))
			return sign.CompareTo(Math.Sign(other.m));
		if (e != other.e)
			return sign * e.CompareTo(other.e);
		return m.CompareTo(other.m);
	}

	public static bool operator ==(BigNumber a, BigNumber b) => a.CompareTo(b) == 0;

	public static bool operator !=(BigNumber a, BigNumber b) => a.CompareTo(b) != 0;

	public static bool operator <(BigNumber a, BigNumber b) => a.CompareTo(b) < 0;

	public static bool operator >(BigNumber a, BigNumber b) => a.CompareTo(b) > 0;

	public static bool operator <=(BigNumber a, BigNumber b) => a.CompareTo(b) <= 0;

	public static bool operator >=(BigNumber a, BigNumber b) => a.CompareTo(b) >= 0;

	public override bool Equals(object obj) => obj is BigNumber other && this == other;

	public override int GetHashCode() => HashCode.Combine(m, e);
}
