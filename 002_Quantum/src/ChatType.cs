/*
 * Fourteen chat message kinds, numbered 0 to 13 in declaration order.
 */
namespace Quantum
{
	public enum ChatType
	{
		MayTheBestWin,
		Hi,
		GoodLuckHaveFun,
		LetsGo,
		GreatShot,
		Wow,
		WhatAMove,
		Close,
		WellPlayed,
		GG,
		ThanksForTheGame,
		Bye,
		PlayerLeft,
		PlayerWantsRematch
	}
}
