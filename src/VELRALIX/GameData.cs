using System;
using System.Globalization;

namespace VELRALIX
{
	/// <summary>
	/// One typed value of a quest, setting or property. It is kept as invariant text, so ToString
	/// gives back what the data file or the script wrote.
	/// </summary>
	[Serializable]
	public class GameData
	{
		public DATA_TYPE Type;
		public string Value;

		public GameData(DATA_TYPE type, string value)
		{
			Type = type;
			Value = value;
		}

		public override string ToString()
		{
			return Value;
		}

		public static implicit operator GameData(int v)
		{
			return new GameData(DATA_TYPE.INT, v.ToString(CultureInfo.InvariantCulture));
		}

		public static implicit operator GameData(float v)
		{
			return new GameData(DATA_TYPE.FLOAT, v.ToString(CultureInfo.InvariantCulture));
		}

		public static implicit operator GameData(bool v)
		{
			return new GameData(DATA_TYPE.BOOL, v ? "true" : "false");
		}

		public static implicit operator GameData(string v)
		{
			return new GameData(DATA_TYPE.STRING, v);
		}

		/// <summary>
		/// A bool counts as 1 or 0, so the settings sliders can show one. Other text must be a number.
		/// </summary>
		double ToDouble()
		{
			bool b;
			if (bool.TryParse(Value, out b))
				return b ? 1 : 0;
			return double.Parse(Value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static explicit operator int(GameData d)
		{
			return (int)d.ToDouble();
		}

		public static explicit operator float(GameData d)
		{
			return (float)d.ToDouble();
		}

		/// <summary>
		/// "true" in any case is true, and so is any number but 0. Other text is false.
		/// </summary>
		public static explicit operator bool(GameData d)
		{
			bool b;
			double n;
			if (bool.TryParse(d.Value, out b))
				return b;
			return double.TryParse(d.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out n) && n != 0;
		}

		public static explicit operator string(GameData d)
		{
			return d.Value;
		}

		/// <summary>
		/// By value: as bools when either side is a bool (so a saved slider 1 equals true), else by text.
		/// </summary>
		public static bool operator ==(GameData a, GameData b)
		{
			if (a is null || b is null)
				return a is null && b is null;
			if (a.Type == DATA_TYPE.BOOL || b.Type == DATA_TYPE.BOOL)
				return (bool)a == (bool)b;
			return a.Value == b.Value;
		}

		public static bool operator !=(GameData a, GameData b)
		{
			return !(a == b);
		}

		public static GameData operator +(GameData a, int b)
		{
			return (int)a + b;
		}

		public static GameData operator -(GameData a, int b)
		{
			return (int)a - b;
		}
	}
}
