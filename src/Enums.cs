/*
 * Lists the screens the game's interface can switch between.
 */
using UnityEngine;

public class Enums
{
	public enum ScreenState {StartScreen, ChooseScreen, GameScreen, ShareMenu, Achievements, MissionComplete, ShopMenu, MissionNext}
}
