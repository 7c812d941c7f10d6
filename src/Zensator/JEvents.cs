/*
 * Holds shared string names as static fields, each set to exactly its own field name, so code can
 * refer to the field instead of retyping the text.
 */
using UnityEngine;

namespace Zensator
{
	public class JEvents
	{		
		public static string OnReloadDataInfo = "OnReloadDataInfo";

		public static string OnTouchDown = "OnTouchDown";
		
		public static string OnTouchDrag = "OnTouchDrag";

		public static string OnTouchClick = "OnTouchClick";
		
		public static string OnTouchUp = "OnTouchUp";
		
		public static string OnAppModeInitialized = "OnAppModeInitialized";
		
		public static string OnGameObjectAssetLoaded = "OnGameObjectAssetLoaded";

		/// <summary>
		/// These values keep the underscore, so any matching text must include it.
		/// </summary>
		public static string OnScene_PawnEnter = "OnScene_PawnEnter";

		public static string OnScene_PawnExit = "OnScene_PawnExit";

		public static string OnPawnControllerAttached = "OnPawnControllerAttached";
	}
}
