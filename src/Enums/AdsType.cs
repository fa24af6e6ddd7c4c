/*
 * Flag set of ad kinds on bits 1, 2 and 4, with All equal to 7.
 */
using System;


namespace Planet.Enums {
	[Flags] public enum AdsType {
		None ,
		Banner = 1 << 0 ,
		Fullscreen = 1 << 1 ,
		Rewarded = 1 << 2 ,

		All = Banner | 
		      Fullscreen | 
		      Rewarded
	}
}
