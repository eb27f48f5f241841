/*
 * Holds two helpers: a V-shaped ramp over the unit interval, reached through a lazy singleton, and
 * a static check of a file's first two bytes for a Unicode byte-order mark.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;


public class Utility
{

		#region singleton

		private Utility ()
		{
		}

		private static Utility m_Ins;

		public static Utility Instance {
				get {
						if (m_Ins == null) {
								m_Ins = new Utility ();					
						}
						return m_Ins;
				}
		}
		#endregion

		public float LinearFun (float x)
		{
				// Only values above 1 are wrapped to their fractional part, so 1.25 becomes 0.25
				// and returns 0.5. The ramp gives 1 at 0, 0 at 0.5 and 1 at 1.
				if (x > 1) {
						x = x - ((int)x);
				}


				if (x <= 0.5f) {
						return 1 - 2 * x;
				} else {
						return -1 + 2 * x;
				}
		}

		//-- 返回一种【字符格式】信息编码的类型 ---------------
		public static System.Text.Encoding GetFileEncodeType (string filename)
		{
				System.IO.FileStream fs = new System.IO.FileStream (filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				System.IO.BinaryReader br = new System.IO.BinaryReader (fs);
				byte[] buffer = br.ReadBytes (2);
				br.Close ();
				if (buffer.Length < 2) {
						return System.Text.Encoding.Default;
				}
				// All three recognised marks begin with a byte of 0xEF or higher, so this test
				// screens out other files first. A file shorter than two bytes also gets the
				// default encoding.
				if (buffer [0] >= 0xEF) {
						if (buffer [0] == 0xEF && buffer [1] == 0xBB) {
								return System.Text.Encoding.UTF8;
						} else if (buffer [0] == 0xFE && buffer [1] == 0xFF) {
								return System.Text.Encoding.BigEndianUnicode;
						} else if (buffer [0] == 0xFF && buffer [1] == 0xFE) {
								return System.Text.Encoding.Unicode;
						} else {
								return System.Text.Encoding.Default;
						}
				} else {
						return System.Text.Encoding.Default;
				}
		
		}
}
