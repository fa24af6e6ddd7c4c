/*
 * Reward task kinds: None is at 0 and tasks take 1 to 11, the last three named UnknownPayableTask1
 * to UnknownPayableTask3.
 */
namespace Planet.Enums.Store {
	public enum RewardStoreItemType {
		None = 0,
		RewardedVideo = 1,
		TwitterPost = 2,
		TwitterFollow = 3,
		FacebookPost = 4,
		FacebookLike = 5,
		YoutubeSubscribe = 6,
		CommunitySiteVisit = 7,
		GooglePlusFollow = 8,
		UnknownPayableTask1 = 9,
		UnknownPayableTask2 = 10,
		UnknownPayableTask3 = 11
	}
}
