/*
 * Serializes the player's coin, purchase and bonus counters into a fixed byte block for cloud
 * save, and merges a received block back into BBPlayerPref. fill and sync share one layout: four
 * Int32 counters, an Int32 bonus count, then that many Int32 bonus counters, all in BitConverter's
 * machine byte order. register_onchange ties a callback to every stored value so that local edits
 * can trigger an upload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CloudDatas : Cloud.DataBehaviour
{
	int bonusSize = 8;
	
	public override int length()
	{
		// Four counters, the count field and eight bonus ints: 16 + 36 = 52 bytes.
		return 4 * 4 + (4 * bonusSize + 4);
	}
	
	/// <summary>
	/// The caller's buffer must hold length() bytes from start, and bonusCpt must have at least
	/// eight entries.
	/// </summary>
	public override void fill(byte[] data, int start)
	{
		byte[] bytes = BitConverter.GetBytes(BBPlayerPref.Instance.MaxCoins.val);
		foreach (byte b in bytes)
			data[start++] = b;
		bytes = BitConverter.GetBytes(BBPlayerPref.Instance.Coins.val);
		foreach (byte b in bytes)
			data[start++] = b;
		bytes = BitConverter.GetBytes(BBPlayerPref.Instance.Nb_Purchase.val);
		foreach (byte b in bytes)
			data[start++] = b;
		bytes = BitConverter.GetBytes(BBPlayerPref.Instance.Nb_useBonus.val);
		foreach (byte b in bytes)
			data[start++] = b;
		bytes = BitConverter.GetBytes(bonusSize);
		foreach (byte b in bytes)
			data[start++] = b;
		for (int i = 0; i < bonusSize; i++) {
			bytes = BitConverter.GetBytes(BBPlayerPref.Instance.bonusCpt[i]);
			foreach (byte b in bytes)
				data[start++] = b;
		}
		Debug.Log("[CLOUD]-Send datas : " +
			"maxCoins : "+ BBPlayerPref.Instance.MaxCoins.val +
			" | Coins : "+ BBPlayerPref.Instance.Coins.val +
			" | Nb_Purchase : "+ BBPlayerPref.Instance.Nb_Purchase.val +
			" | Nb_useBonus : "+ BBPlayerPref.Instance.Nb_useBonus.val +
			" | Bonus0 : "+ BBPlayerPref.Instance.bonusCpt[0] +
			" | Bonus1 : "+ BBPlayerPref.Instance.bonusCpt[1] +
			" | Bonus2 : "+ BBPlayerPref.Instance.bonusCpt[2] +
			" | Bonus3 : "+ BBPlayerPref.Instance.bonusCpt[3] +
			" | Bonus4 : "+ BBPlayerPref.Instance.bonusCpt[4] +
			" | Bonus5 : "+ BBPlayerPref.Instance.bonusCpt[5] +
			" | Bonus6 : "+ BBPlayerPref.Instance.bonusCpt[6] +
			" | Bonus7 : "+ BBPlayerPref.Instance.bonusCpt[7]);
	}
	
	public override void sync(byte[] data, int start, int size, Cloud.DataVersion exVersion)
	{
		int maxCoins = BitConverter.ToInt32(data, start);
		start += 4;
		int Coins = BitConverter.ToInt32(data, start);
		start += 4;
		int Nb_Purchase = BitConverter.ToInt32(data, start);
		start += 4;
		int Nb_useBonus = BitConverter.ToInt32(data, start);
		start += 4;
		// Clamped to the local size, so a block with more bonus entries reads only the first
		// eight; entries it lacks stay 0 in the temporary list.
		int bonusSize = Mathf.Min(this.bonusSize, BitConverter.ToInt32(data, start));
		start += 4;
		List<int> bonusCpt = new List<int>(new int[this.bonusSize]);
		for (int i = 0; i < bonusSize; i++) {
			int value = BitConverter.ToInt32(data, start);
			start += 4;
			bonusCpt[i] = value;
		}
		// Remote data is taken only if its maxCoins is at least the local one; within that, coins
		// follow the purchase count and bonus counters follow the use count, each accepted only
		// when not lower. Example: local MaxCoins 100 and Nb_Purchase 3 against remote 120 and 2
		// raises MaxCoins to 120 but keeps the local Coins.
		if (maxCoins >= BBPlayerPref.Instance.MaxCoins.val) {
			BBPlayerPref.Instance.MaxCoins.val = maxCoins;
			if (Nb_Purchase >= BBPlayerPref.Instance.Nb_Purchase.val) {
				BBPlayerPref.Instance.Nb_Purchase.val = Nb_Purchase;
				BBPlayerPref.Instance.Coins.val = Coins;
			}
			if (Nb_useBonus >= BBPlayerPref.Instance.Nb_useBonus.val) {
				BBPlayerPref.Instance.Nb_useBonus.val = Nb_useBonus;
				for (int i = 0; i < bonusSize; i++)
					BBPlayerPref.Instance.bonusCpt[i] = bonusCpt[i];
			}
		}
		Debug.Log("[CLOUD]-Receive datas : " +
			"maxCoins : "+ maxCoins +
			" | Coins : "+ Coins +
			" | Nb_Purchase : "+ Nb_Purchase +
			" | Nb_useBonus : "+ Nb_useBonus +
			" | Bonus0 : "+ bonusCpt[0] +
			" | Bonus1 : "+ bonusCpt[1] +
			" | Bonus2 : "+ bonusCpt[2] +
			" | Bonus3 : "+ bonusCpt[3] +
			" | Bonus4 : "+ bonusCpt[4] +
			" | Bonus5 : "+ bonusCpt[5] +
			" | Bonus6 : "+ bonusCpt[6] +
			" | Bonus7 : "+ bonusCpt[7]);
	}
	
	public override void register_onchange(Action onchange)
	{
		BBPlayerPref.Instance.MaxCoins.addOnChange(onchange);
		BBPlayerPref.Instance.Coins.addOnChange(onchange);
		BBPlayerPref.Instance.Nb_Purchase.addOnChange(onchange);
		BBPlayerPref.Instance.Nb_useBonus.addOnChange(onchange);
		BBPlayerPref.Instance.bonusCpt.addOnChange(onchange);
	}

}
