/*
 * Plain value types describing an LED target and a color transition. PinHeader holds an MCU
 * address, a division and one pin per R, G, B and W channel. TransitionData pairs System.Drawing
 * start and end colors with a DiffColor, which groups a ColorData (direction value and color
 * value) for each of R, G and B plus a time.
 */
using System.Xml.Serialization;
using System.Drawing;

namespace LedLib2.LED_V4
{
	// PinHeader for addressing target.
	public struct PinHeader
	{
		public int phMcuAddr;
		public int phDivision;
		public int ph_R;
		public int ph_G;
		public int ph_B;
		public int ph_W;

		public PinHeader(int _addr, int _div, int _pR, int _pG, int _pB, int _pW)
		{
			phMcuAddr = _addr;
			phDivision = _div;
			ph_R = _pR;
			ph_G = _pG;
			ph_B = _pB;
			ph_W = _pW;
		}

		/// <summary>
		/// Overwrites every field of this instance in place; since PinHeader is a struct, plain
		/// assignment would copy the same six values.
		/// </summary>
		public void CopyFrom(PinHeader _source)
		{
			this.phMcuAddr = _source.phMcuAddr;
			this.phDivision = _source.phDivision;
			this.ph_R = _source.ph_R;
			this.ph_G = _source.ph_G;
			this.ph_B = _source.ph_B;
			this.ph_W = _source.ph_W;
		}
	}

	public struct ColorData
	{
		public uint dirVal;
		public uint colrVal;

		public ColorData(uint _dVal, uint _cVal)
		{
			dirVal = _dVal;
			colrVal = _cVal;
		}
	}

	public struct DiffColor
	{
		public ColorData cR;
		public ColorData cG;
		public ColorData cB;
		public ushort uTime;

		public DiffColor(ColorData _dr, ColorData _dg, ColorData _db, ushort _ut)
		{
			cR = new ColorData(_dr.dirVal, _dr.colrVal);
			cG = new ColorData(_dg.dirVal, _dg.colrVal);
			cB = new ColorData(_db.dirVal, _db.colrVal);
			uTime = (ushort)_ut;
		}
	}

	public struct TransitionData
	{
		public Color cStart;
		public Color cEnd;
		public DiffColor difColor;
		public ushort uTrTime;

		public TransitionData(Color _cs, Color _ce, DiffColor _dc, ushort _ut)
		{
			cStart = _cs;
			cEnd = _ce;
			difColor = new DiffColor();
			difColor.cR = _dc.cR;
			difColor.cG = _dc.cG;
			difColor.cB = _dc.cB;
			difColor.uTime = _dc.uTime;
			uTrTime = (ushort)_ut;
		}

	}
}
