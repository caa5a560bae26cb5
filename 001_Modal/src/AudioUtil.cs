/*
 * Maps named voice cues to clip names and plays them through AudioPlayer. Each Words value
 * resolves through one of two static tables: wordsSingleMap gives one fixed clip, and wordsMap
 * gives a pool from which one clip is picked uniformly at random on every call. The string
 * overloads skip both tables and pass a clip name, or a caller's own pool, straight through. Every
 * play path ends in AudioPlayer's PlayVOICE, PlaySingleVOICE or PlayDelayedVOICE, so the same
 * three playback modes serve fixed, pooled and raw names alike.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All members are static, so callers use the class without an instance even though it derives from
/// MonoBehaviour.
/// </summary>
public class AudioUtil : MonoBehaviour
{
	/// <summary>
	/// Cue identifiers that are only ever used as keys into the two tables below; which table a
	/// value is a key of decides which overloads can play it.
	/// </summary>
	public enum Words
	{
		/// <summary>
		/// None is a key of neither table, so passing it to any Words overload throws
		/// KeyNotFoundException from the dictionary indexer.
		/// </summary>
		None,
		/// <summary>
		/// Plays the same clip name as the first entry of Back's pool, so RandomPlayVoice with Back
		/// gives that clip only one time in four.
		/// </summary>
		ShinchanSayBack,
		SaySelectCosplay,
		SayMission,
		SelectRocket,
		SelectBarrier,
		Normal,
		Rare,
		SRare,
		SSRare,
		Special,
		MisaeMakeruka,
		SayUfo,
		SayDetail,
		SayGohoubi,
		SayJumpA,
		SayJumpB,
		SayJumpC,
		SayDoubleJump,
		SayDead,
		SayDeadBottom,
		SayDeadLeft,
		SayDamage,
		/// <summary>
		/// The twelve Count values, like BananaComing, TimeLimitA, TimeLimitB and
		/// FriendSessionStart, are keys of neither table, and any Words overload given one of them
		/// throws KeyNotFoundException.
		/// </summary>
		ShinchanCount3,
		HiroshiCount3,
		MisaeCount3,
		KamenCount3,
		ShinchanCount2,
		HiroshiCount2,
		MisaeCount2,
		KamenCount2,
		ShinchanCount1,
		HiroshiCount1,
		MisaeCount1,
		KamenCount1,
		BananaComing,
		BananaTouch,
		TimeLimitA,
		TimeLimitB,
		FriendSessionStart,
		/// <summary>
		/// From Close through KamenRun every value is a key of wordsMap only, so it must go through
		/// a Random overload or GetRandomAudioName; the plain PlayVoice(Words) family throws for
		/// it.
		/// </summary>
		Close,
		Back,
		GoldBall,
		Medal,
		Bag,
		Present,
		Copy,
		/// <summary>
		/// Notice's pool starts with say_notice_a, which is also the first of InsertNotice's three
		/// clips, so that clip can come from either cue.
		/// </summary>
		Notice,
		Option,
		BuyInformation,
		Help,
		Tutorial,
		Ralbenor,
		RankingResult,
		ReceiveBox,
		Cosplay,
		Supporter,
		Ranking,
		Tap,
		AloneRun,
		BattleRun,
		LoginBonus,
		AloneRunStart,
		SendBag1,
		SendBag2,
		InsertNotice,
		CosplayChange,
		Bargain,
		EntryRival,
		GachaCall,
		SayGachaGrare,
		NormalGacha,
		PremiumGacha,
		Friend,
		FriendApply,
		FriendSearchResult,
		FriendRequest,
		BattleTotalResult,
		ResultHiScore,
		ResultNormalScore,
		RunPause,
		RankUp,
		HiroshiWindowOpen,
		MisaeWindowOpen,
		KamenWindowOpen,
		HiroshiSetSeat,
		MisaeSetSeat,
		KamenSetSeat,
		HiroshiSelectSkill,
		MisaeSelectSkill,
		KamenSelectSkill,
		HiroshiRun,
		MisaeRun,
		KamenRun,
		/// <summary>
		/// The last three values are fixed-clip cues in wordsSingleMap, not pools.
		/// </summary>
		SayHitNormal,
		GaraponRank1,
		GaraponRank2
	}

	/// <summary>
	/// Cues that always map to exactly one clip, read by PlayVoice, PlaySingleVoice,
	/// PlayDelayedVoice and GetSingleVoiceName with a Words argument. Its keys and wordsMap's keys
	/// do not overlap, so each playable Words value works with exactly one of the two overload
	/// families. Neither table is written after static initialization in this class.
	/// </summary>
	private static Dictionary<Words, string> wordsSingleMap = new Dictionary<Words, string>
	{
		{
			Words.ShinchanSayBack,
			"say_back"
		},
		{
			Words.SaySelectCosplay,
			"say_select_cosplay"
		},
		{
			Words.SayMission,
			"say_mission"
		},
		{
			Words.SayDetail,
			"say_detail"
		},
		{
			Words.SayGohoubi,
			"say_gohoubi"
		},
		{
			Words.SelectRocket,
			"say_select_rocket"
		},
		{
			Words.SelectBarrier,
			"say_barrier"
		},
		{
			Words.Normal,
			"say_normal"
		},
		{
			Words.Rare,
			"say_hit_rarity"
		},
		{
			Words.SRare,
			"say_hit_more_rarity"
		},
		{
			Words.SSRare,
			"say_hit_super_rarity"
		},
		{
			Words.SayHitNormal,
			"say_hit_normal"
		},
		{
			Words.GaraponRank1,
			"say_garapon_rank_1"
		},
		{
			Words.GaraponRank2,
			"say_garapon_rank_2"
		},
		{
			Words.Special,
			"say_special"
		},
		{
			Words.MisaeMakeruka,
			"misae_makeruka"
		},
		{
			Words.SayUfo,
			"say_ufo"
		},
		{
			Words.SayJumpA,
			"say_jump_a"
		},
		{
			Words.SayJumpB,
			"say_jump_b"
		},
		{
			Words.SayJumpC,
			"say_jump_c"
		},
		{
			Words.SayDoubleJump,
			"say_double_jump"
		},
		{
			Words.SayDead,
			"say_dead"
		},
		{
			Words.SayDeadBottom,
			"say_dead_bottom"
		},
		{
			Words.SayDeadLeft,
			"say_dead_left"
		},
		{
			Words.SayDamage,
			"say_damage"
		},
		{
			Words.BananaTouch,
			"banana_touch"
		}
	};

	/// <summary>
	/// Cues with a pool of clips, where a clip listed once in a pool of n entries plays with chance
	/// 1/n. Pools are uneven: in AloneRunStart, startcall is 1 of 10 entries while each of the
	/// hiroshi_, misae_ and kamen_ prefixes holds 3, so each prefix comes up 3 times in 10. In
	/// ResultNormalScore the three say_ entries together come up 3 times in 9. Listing an entry
	/// twice doubles its chance the same way.
	/// </summary>
	private static Dictionary<Words, string[]> wordsMap = new Dictionary<Words, string[]>
	{
		{
			Words.Close,
			new string[4] { "say_close", "hiroshi_close", "misae_close", "kamen_close" }
		},
		{
			Words.Back,
			new string[4] { "say_back", "hiroshi_back", "misae_back", "kamen_back" }
		},
		{
			Words.GoldBall,
			new string[4] { "say_goldball", "hiroshi_goldball", "misae_goldball", "kamen_goldball" }
		},
		{
			Words.Medal,
			new string[4] { "say_medal", "hiroshi_medal", "misae_medal", "kamen_medal" }
		},
		{
			Words.Bag,
			new string[4] { "say_bag", "hiroshi_bag", "misae_bag", "kamen_bag" }
		},
		{
			Words.Present,
			new string[4] { "say_present", "hiroshi_present", "misae_present", "kamen_present" }
		},
		{
			Words.Copy,
			new string[4] { "say_copy", "hiroshi_copy", "misae_copy", "kamen_copy" }
		},
		{
			Words.Notice,
			new string[4] { "say_notice_a", "hiroshi_notice", "misae_notice", "kamen_notice" }
		},
		{
			Words.Option,
			new string[4] { "say_option", "hiroshi_option", "misae_option", "kamen_option" }
		},
		{
			Words.BuyInformation,
			new string[4] { "say_buy_information", "hiroshi_buy_information", "misae_buy_information", "kamen_buy_information" }
		},
		{
			Words.Help,
			new string[4] { "say_help", "hiroshi_help", "misae_help", "kamen_help" }
		},
		{
			Words.Tutorial,
			new string[4] { "say_tutorial", "hiroshi_tutorial", "misae_tutorial", "kamen_tutorial" }
		},
		{
			Words.Ralbenor,
			new string[4] { "say_ralbenor", "hiroshi_ralbenor", "misae_ralbenor", "kamen_ralbenor" }
		},
		{
			Words.RankingResult,
			new string[4] { "say_ranking_result", "hiroshi_ranking_result", "misae_ranking_result", "kamen_ranking_result" }
		},
		{
			Words.ReceiveBox,
			new string[4] { "say_receive_box", "hiroshi_receive_box", "misae_receive_box", "kamen_receive_box" }
		},
		{
			Words.Cosplay,
			new string[4] { "say_cosplay", "hiroshi_cosplay", "misae_cosplay", "kamen_cosplay" }
		},
		{
			Words.Supporter,
			new string[4] { "say_otomo", "hiroshi_otomo", "misae_otomo", "kamen_otomo" }
		},
		{
			Words.Ranking,
			new string[4] { "say_ranking", "hiroshi_ranking", "misae_ranking", "kamen_ranking" }
		},
		{
			Words.Tap,
			new string[4] { "firstcall", "hiroshi_tap", "misae_tap", "kamen_tap" }
		},
		{
			Words.AloneRun,
			new string[4] { "alone_run_btn", "hiroshi_alone_run", "misae_alone_run", "kamen_alone_run" }
		},
		{
			Words.BattleRun,
			new string[4] { "friend_run_btn", "hiroshi_friend_run", "misae_friend_run", "kamen_friend_run" }
		},
		{
			Words.LoginBonus,
			new string[5] { "say_login_bonus", "say_login_bonus_b", "hiroshi_loginbouns", "misae_loginbouns", "kamen_loginbouns" }
		},
		{
			Words.AloneRunStart,
			new string[10] { "startcall", "hiroshi_start_1", "hiroshi_start_2", "hiroshi_start_3", "misae_start_1", "misae_start_2", "misae_start_3", "kamen_start_1", "kamen_start_2", "kamen_start_3" }
		},
		{
			Words.SendBag1,
			new string[2] { "say_send_bag", "say_submit_bag_1" }
		},
		{
			Words.SendBag2,
			new string[2] { "say_submit_bag_2", "say_submit_bag_3" }
		},
		{
			Words.InsertNotice,
			new string[3] { "say_notice_a", "say_notice_b", "say_notice_c" }
		},
		{
			Words.CosplayChange,
			new string[3] { "say_change_cosplay_a", "say_change_cosplay_b", "say_change_cosplay_c" }
		},
		{
			Words.Bargain,
			new string[4] { "say_kasukabe_bargain", "hiroshi_kasukabe_bargain", "misae_kasukabe_bargain", "kamen_kasukabe_bargain" }
		},
		{
			Words.EntryRival,
			new string[4] { "say_entry_rival", "hiroshi_entry_rival", "misae_entry_rival", "kamen_entry_rival" }
		},
		{
			Words.GachaCall,
			new string[4] { "say_gachacall", "hiroshi_turn", "misae_turn", "kamen_turn" }
		},
		{
			Words.SayGachaGrare,
			new string[2] { "say_gacha_grare_1", "say_gacha_grare_2" }
		},
		{
			Words.NormalGacha,
			new string[4] { "say_normal_gacha", "hiroshi_normal_gacha", "misae_normal_gacha", "kamen_normal_gacha" }
		},
		{
			Words.PremiumGacha,
			new string[4] { "say_premium_gacha", "hiroshi_premium_gacha", "misae_premium_gacha", "kamen_premium_gacha" }
		},
		{
			Words.Friend,
			new string[4] { "say_friend", "hiroshi_friend", "misae_friend", "kamen_friend" }
		},
		{
			Words.FriendApply,
			new string[4] { "say_be_friend_1", "hiroshi_be_friend_1", "misae_be_friend_1", "kamen_be_friend_1" }
		},
		{
			Words.FriendSearchResult,
			new string[4] { "say_search_result", "hiroshi_search_result", "misae_search_result", "kamen_search_result" }
		},
		{
			Words.FriendRequest,
			new string[4] { "say_request_friend", "hiroshi_friend_request", "misae_friend_request", "kamen_friend_request" }
		},
		{
			Words.BattleTotalResult,
			new string[4] { "battle_total_result", "hiroshi_battle_total_result", "misae_battle_total_result", "kamen_battle_total_result" }
		},
		{
			Words.ResultHiScore,
			new string[7] { "say_new_record", "hiroshi_hi_score_1", "hiroshi_hi_score_2", "misae_hi_score_1", "misae_hi_score_2", "kamen_hi_score_1", "kamen_hi_score_2" }
		},
		{
			Words.ResultNormalScore,
			new string[9] { "say_result_a", "say_result_b", "say_run_finish_intro", "hiroshi_score_1", "hiroshi_score_2", "misae_score_1", "misae_score_2", "kamen_score_1", "kamen_score_2" }
		},
		{
			Words.RunPause,
			new string[8] { "say_pause_a", "say_pause_b", "hiroshi_pause_1", "hiroshi_pause_2", "misae_pause_1", "misae_pause_2", "kamen_pause_1", "kamen_pause_2" }
		},
		{
			Words.RankUp,
			new string[8] { "say_rankup_a", "say_rankup_b", "hiroshi_rank_up_1", "hiroshi_rank_up_2", "misae_rank_up_1", "misae_rank_up_2", "kamen_rank_up_1", "kamen_rank_up_2" }
		},
		{
			Words.HiroshiWindowOpen,
			new string[3] { "hiroshi_window_open_1", "hiroshi_window_open_2", "hiroshi_window_open_3" }
		},
		{
			Words.MisaeWindowOpen,
			new string[3] { "misae_window_open_1", "misae_window_open_2", "misae_window_open_3" }
		},
		{
			Words.KamenWindowOpen,
			new string[3] { "kamen_window_open_1", "kamen_window_open_2", "kamen_window_open_3" }
		},
		{
			Words.HiroshiSetSeat,
			new string[3] { "hiroshi_set_seat_1", "hiroshi_set_seat_2", "hiroshi_set_seat_3" }
		},
		{
			Words.MisaeSetSeat,
			new string[3] { "misae_set_seat_1", "misae_set_seat_2", "misae_set_seat_3" }
		},
		{
			Words.KamenSetSeat,
			new string[3] { "kamen_set_seat_1", "kamen_set_seat_2", "kamen_set_seat_3" }
		},
		{
			Words.HiroshiSelectSkill,
			new string[3] { "hiroshi_select_skill_1", "hiroshi_select_skill_2", "hiroshi_select_skill_3" }
		},
		{
			Words.MisaeSelectSkill,
			new string[3] { "misae_select_skill_1", "misae_select_skill_2", "misae_select_skill_3" }
		},
		{
			Words.KamenSelectSkill,
			new string[3] { "kamen_select_skill_1", "kamen_select_skill_2", "kamen_select_skill_3" }
		},
		{
			Words.HiroshiRun,
			new string[7] { "hiroshi_run_1", "hiroshi_run_2", "hiroshi_run_3", "hiroshi_run_4", "hiroshi_run_5", "hiroshi_run_6", "hiroshi_run_7" }
		},
		{
			Words.MisaeRun,
			new string[8] { "misae_run_1", "misae_run_2", "misae_run_3", "misae_run_4", "misae_run_5", "misae_run_6", "misae_run_7", "misae_run_8" }
		},
		{
			Words.KamenRun,
			new string[7] { "actionkamen_run_1", "actionkamen_run_2", "actionkamen_run_3", "actionkamen_run_4", "actionkamen_run_5", "actionkamen_run_6", "actionkamen_run_7" }
		}
	};

	/// <summary>
	/// Passes the literal name to AudioPlayer.PlayVOICE unchanged, bypassing both tables.
	/// </summary>
	public static void PlayVoice(string voiceName)
	{
		AudioPlayer.PlayVOICE(voiceName);
	}

	/// <summary>
	/// Literal-name counterpart of PlaySingleVoice(Words), forwarding to
	/// AudioPlayer.PlaySingleVOICE.
	/// </summary>
	public static void PlaySingleVoice(string voiceName)
	{
		AudioPlayer.PlaySingleVOICE(voiceName);
	}

	/// <summary>
	/// Literal-name counterpart of PlayDelayedVoice(Words); the name and delay are forwarded
	/// unchanged.
	/// </summary>
	public static void PlayDelayedVoice(string voiceName, float delayedTime)
	{
		AudioPlayer.PlayDelayedVOICE(voiceName, delayedTime);
	}

	/// <summary>
	/// Picks one entry of a caller-supplied pool. Random.Range with int arguments excludes its
	/// upper bound, so for a 4-entry array the index runs 0 to 3. An empty array makes Range(0, 0)
	/// return 0 and the index access throws IndexOutOfRangeException; a null array throws
	/// NullReferenceException.
	/// </summary>
	public static string GetRandomAudioName(string[] audioList)
	{
		return audioList[Random.Range(0, audioList.Length)];
	}

	/// <summary>
	/// The pick happens on each call, so two calls in a row may choose the same clip.
	/// </summary>
	public static void RandomPlaySingleVoice(string[] audioList)
	{
		PlaySingleVoice(GetRandomAudioName(audioList));
	}

	public static void RandomPlayVoice(string[] audioList)
	{
		PlayVoice(GetRandomAudioName(audioList));
	}

	/// <summary>
	/// Fixed-clip cue: throws KeyNotFoundException for any value that is only in wordsMap, such as
	/// Close.
	/// </summary>
	public static void PlayVoice(Words word)
	{
		AudioPlayer.PlayVOICE(wordsSingleMap[word]);
	}

	/// <summary>
	/// Same lookup as PlayVoice(Words), handed to AudioPlayer.PlaySingleVOICE instead.
	/// </summary>
	public static void PlaySingleVoice(Words word)
	{
		AudioPlayer.PlaySingleVOICE(wordsSingleMap[word]);
	}

	/// <summary>
	/// The lookup happens now, not after the delay, so an unknown word throws immediately and only
	/// the resolved name is forwarded with delayedTime.
	/// </summary>
	public static void PlayDelayedVoice(Words word, float delayedTime)
	{
		AudioPlayer.PlayDelayedVOICE(wordsSingleMap[word], delayedTime);
	}

	/// <summary>
	/// Pooled cue with a fresh random clip on each call; values only in wordsSingleMap, such as
	/// SayJumpA, throw KeyNotFoundException.
	/// </summary>
	public static void RandomPlayVoice(Words word)
	{
		PlayVoice(GetRandomVoiceName(word));
	}

	public static void RandomPlaySingleVoice(Words word)
	{
		PlaySingleVoice(GetRandomVoiceName(word));
	}

	/// <summary>
	/// The clip is chosen at call time, and only the chosen name is handed on with the delay.
	/// </summary>
	public static void RandomPlayDelayedVoice(Words word, float delayedTime)
	{
		PlayDelayedVoice(GetRandomVoiceName(word), delayedTime);
	}

	/// <summary>
	/// Public entry to the same random pick as the private GetRandomVoiceName, returning the name
	/// instead of playing it.
	/// </summary>
	public static string GetRandomAudioName(Words word)
	{
		return GetRandomVoiceName(word);
	}

	/// <summary>
	/// The clip name of a single-clip cue, for callers that play it themselves.
	/// </summary>
	public static string GetSingleVoiceName(Words word)
	{
		// Works only for wordsSingleMap keys; a pooled cue here throws KeyNotFoundException rather
		// than returning one of its clips.
		return wordsSingleMap[word];
	}

	/// <summary>
	/// Looks up the pool and indexes it with Random.Range(0, Length), the same rule as
	/// GetRandomAudioName(string[]). Every pool in wordsMap has at least two entries, so the
	/// empty-array case cannot arise from the table.
	/// </summary>
	private static string GetRandomVoiceName(Words word)
	{
		string[] voiceNames = wordsMap[word];
		return voiceNames[Random.Range(0, voiceNames.Length)];
	}
}
