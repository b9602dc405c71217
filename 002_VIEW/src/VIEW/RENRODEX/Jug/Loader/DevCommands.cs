/*
 * Lists console command names as fields. The string fields hold event names taken from LoaderEvent
 * or written inline, and the other fields are typed by command or helper classes. The class has no
 * methods and none of its fields is read here, so its field names, types and string values are the
 * only information it carries.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Loader;

namespace VIEW.RENRODEX.Jug.Loader {
    public class DevCommands {
        string start = LoaderEvent.COMMAND_LINE_START_MODULE;
        /// <summary>
        /// Unlike the fields around them, focus and stop hold inline event names, and stop's value
        /// MODULE_COMPLETE does not repeat its field name.
        /// </summary>
        string focus = "COMMAND_FOCUS_MODULE";
        string stop = "MODULE_COMPLETE";
        string analytics = LoaderEvent.COMMAND_DEV_ANALYTICS;
        string runJS = LoaderEvent.COMMAND_RUNJS;
        string stats = LoaderEvent.COMMAND_TOGGLE_STATS;
        string wget_relative = LoaderEvent.COMMAND_DOWNLOAD_RELATIVE_PATHED_ASSET;
        string wget_audio = LoaderEvent.COMMAND_DOWNLOAD_AUDIO_ASSET;
        string wget_relative_cached = LoaderEvent.COMMAND_DOWNLOAD_RELATIVE_CACHED_ASSET;
        string wget_patches = LoaderEvent.COMMAND_DOWNLOAD_JSON_PATCH_SET;
        string cleanup_level = LoaderEvent.COMMAND_CLEANUP_LEVEL_RESOURCES;
        string wget_relative_sheet = LoaderEvent.COMMAND_DOWNLOAD_RELATIVE_SHEET;
        string set_fps = LoaderEvent.COMMAND_SET_FPS;
        string dump_timer = LoaderEvent.COMMAND_DUMP_TIMER;
        string cache_clear = LoaderEvent.COMMAND_CLEAR_CACHE;
        string cache_size = LoaderEvent.COMMAND_CACHE_SIZE;
        string test_event_timer = LoaderEvent.COMMAND_TEST_EVENT_TIMER;
        string reset_save = LoaderEvent.COMMAND_RESET_SAVE;
        /// <summary>
        /// These four names are inline strings with no matching LoaderEvent constant.
        /// </summary>
        string unlock_all = "COMMAND_UNLOCK_ALL";
        string get_save = "COMMAND_GET_SAVE";
        string set_save = "COMMAND_SET_SAVE";
        string variation_sanity = "COMMAND_VARIATION_SANITY";

        /// <summary>
        /// These fields have no initialisers; the shown types among them, ChallengeCommand and
        /// GenericPopupCommand, are classes, so those fields stay null.
        /// </summary>
        SetDailyReminderCommand set_daily_reminder;
        ClearDailyReminderCommand clear_daily_reminder;
        ReviewCommand review_app;
        ReviewDivertCommand review_divert;
        FacebookInviteCommand fb_invite;
        FacebookToggleLoginCommand fb_login;
        WaitTime sleep;
        LoadingScreenCommand show_loading_screen;
        SetSkillLevelCommand set_skill;
        PrintVarCommand print_var;
        SetVarCommand set_var;
        DirCommand print_dir;
        ApplyPatchCommand apply_patch;
        GrantResourceCommand grant_resources;
        WaitWidget wait_widget;
        Press press;
        AwardEnergy award_energy;
        AddWordsToMeterCommand grant_words;
        PublishWordMeterListCommand play_words;
        VideoCommand play_video;
        IntroVideoCommand play_intro;
        /// <summary>
        /// ChallengeCommand queues the text show_popup ChallengePopup, matching this field name,
        /// and GenericPopupCommand reads the popup name as its first argument.
        /// </summary>
        GenericPopupCommand show_popup;
        PopupOnceCommand show_popup_once;
        SubscribePopupCommand subscribe_popup;
        ChooseNativeLanguageCommand choose_native_language;
        SetGenderCommand set_gender;
        AcademyCommand academy;
        WaitAndPressWidgets wait_and_press;
        TransactionAnalyticsCommand log_transaction;
        SignOutCommand sign_out;
        TermsOfUseCommand terms_of_use;
        PrivacyPolicyCommand privacy_policy;
        SetupLexiconCommand setup_lexicon;
        RecoveryCommand recover_password;
        RegisterCommand register;
        SubscribeExternal subscribe_external;
        OpenURLCommand open_url;
        MailListCommand mail_list;
        ScoreConditionalRunCommand score_conditional_run;
        /// <summary>
        /// ChallengeCommand takes title, message and analytics label as arguments 1 to 3.
        /// </summary>
        ChallengeCommand challenge;
    }
}
