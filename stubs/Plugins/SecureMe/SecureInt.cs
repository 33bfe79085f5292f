// Stand-in for SecureMe's SecureInt: an int kept masked in memory, see README.
using System;

namespace SecureMe
{
	public struct SecureInt
	{
		static readonly int mask = new Random().Next(1, int.MaxValue);

		int masked;
		bool set;

		public SecureInt(int value)
		{
			masked = value ^ mask;
			set = true;
		}

		int Value { get { return set ? masked ^ mask : 0; } }

		public static implicit operator SecureInt(int value) { return new SecureInt(value); }
		public static implicit operator int(SecureInt value) { return value.Value; }
		public override string ToString() { return Value.ToString(); }
	}
}
