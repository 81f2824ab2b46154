/*
 * Holds fixed tutorial sequences of integer codes and decides, from GameManager state, whether the
 * tutorial and its hand are shown.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TutoManager {
	
	public const int LAST_INDICE = 3;
	
	/// <summary>
	/// Seven sequences, indexed from 0 by getOrder; totalOrder returns this count.
	/// </summary>
	private static readonly List<List<int>> COMMANDS = new List<List<int>>(){
		new List<int>{
			1,
			6
		},
		new List<int>{
			1,
			5,
			6
		},
		new List<int>{
			1,
			6,
			13
		},
		new List<int>{
			1,
			5,
			13,
			6
		},
		new List<int>{
			1,
			6,
			5,
			13
		},
		new List<int>{
			1,
			5,
			13,
			5,
			6
		},
		new List<int>{
			1,
			6,
			6,
			13,
			5,
			13
		}
	};

	public static int totalOrder{
		get { return COMMANDS.Count; }
	}

	public static List<int> getOrder(int n) {
		// Returns the stored list itself, so a caller that changes it alters the table; n must be
		// between 0 and totalOrder - 1.
		return COMMANDS[n];
	}

	public static bool showTuto(){
		// The tutorial needs both game mode 1 and the hand condition.
		return GameManager.gameMode == 1 
			&& showHand();
	}
	
	public static bool showHand(){
		// Holds while orderSended is at most LAST_INDICE, so 3 passes and 4 does not.
		return GameManager.orderSended <= LAST_INDICE;
	}
}
