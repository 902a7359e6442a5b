/*
 * Explicit sound indexes: interface sounds run from 0 to 10, and RiverFlow is alone at 0 in
 * OtherSoundCollection.
 */
using UnityEngine;

public enum InterfaceSoundCollection
{
	/*interface sounds*/
	Buttons = 0,
	Chains = 1,
	WaveStart = 2,
	WinGame = 3,
	LoseGame = 4,
	ButtonExit = 5,
	ChangePageBook = 6,
	ErrorMessage = 7,
	PickUpBooks = 8,
	AcceptButtonOrc = 9,
	CancelButton = 10
};

public enum OtherSoundCollection
{
	/*other sounds*/
	RiverFlow = 0,
};
