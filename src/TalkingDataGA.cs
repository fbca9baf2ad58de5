/*
 * Profile and gender enums. In the profile types, the TYPE1 to TYPE10 values jump from 6 to 11
 * through 20.
 */
using UnityEngine;

public enum TalkingDataGender
{
		UNKNOWN = 0,
		MALE = 1,
		FEMALE = 2
}

public enum TalkingDataProfileType
{
		ANONYMOUS = 0,
		REGISTERED = 1,
		SINA_WEIBO = 2,
		QQ = 3,
		QQ_WEIBO = 4,
		ND91 = 5,
		WEIXIN = 6,
		TYPE1 = 11,
		TYPE2 = 12,
		TYPE3 = 13,
		TYPE4 = 14,
		TYPE5 = 15,
		TYPE6 = 16,
		TYPE7 = 17,
		TYPE8 = 18,
		TYPE9 = 19,
		TYPE10 = 20
}
