/*
 * Stores a DateTime as the two 32-bit halves of its ToBinary value. The low half is cast to uint
 * when the halves are joined, so its sign cannot overwrite the high half. An invalid value logs an
 * error and returns DateTime.Now.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SerDateTime {
	public int i1;
	public int i2;

	public DateTime d{
		get{                           
			var i = ((long)i1 << 32) | (uint)i2;
			try{
				return DateTime.FromBinary(i);
			}catch(ArgumentOutOfRangeException e){
				Debug.LogError("e=" + e);
				return DateTime.Now;
			}
		}
		set{
			var i = (ulong)value.ToBinary();
			i1 = (int) (i >> 32);
			i2 = (int) (i & 0xFFFFFFFF);
		}
	}
}
