/// <summary>
/// Defines int-backed enums and one class of string constants. The file holds no logic, only fixed
/// values. Every member has an explicit value, so reordering the declarations changes nothing.
/// Changing a number does change what an int cast maps to. Several enums list their members out of
/// value order or use unusual mappings, as noted below.
/// </summary>
public enum GK_CollectionType : int {
    /// <summary>
    /// The members are declared out of value order: FRIENDS is 0, so default(GK_CollectionType) is
    /// FRIENDS, not GLOBAL.
    /// </summary>
    GLOBAL = 1,
    FRIENDS = 0,
}
public enum GK_InviteRecipientResponse : int {
    Accepted = 0,
    Declined = 1,
    Failed = 2,
    Incompatible = 3,
    UnableToConnect = 4,
    NoAnswer = 5,
}
public enum GK_MatchSendDataMode : int {
    RELIABLE = 0,
    UNRELIABLE = 1,
}
public enum GK_MatchType : int {
    TurnBased = 0,
    RealTime = 1,
}
public enum GK_PhotoSize : int {
    GKPhotoSizeSmall = 0,
    GKPhotoSizeNormal = 1,
}
public enum GK_PlayerConnectionState : int {
    Unknown = 0,
    Connected = 1,
    Disconnected = 2,
}
public enum GK_TimeSpan : int {
    /// <summary>
    /// The values descend: TODAY is 0 and therefore the default, and ALL_TIME is 2.
    /// </summary>
    ALL_TIME = 2,
    WEEK = 1,
    TODAY = 0,
}
public enum GK_TurnBasedMatchStatus : int {
    Unknown = 0,
    Open = 1,
    Ended = 2,
    Matching = 3,
}
public enum GK_TurnBasedParticipantStatus : int {
    Unknown = 0,
    Invited = 1,
    Declined = 2,
    Matching = 3,
    Active = 4,
    Done = 5,
}
public static class GPSGConstants {
    public const string achievement_test_achievement_2 = "YOUR_ACHIEVEMENT_ID_2";
    public const string achievement_test_achievement_3 = "YOUR_ACHIEVEMENT_ID_3";
    public const string achievement_test_achievement_4 = "YOUR_ACHIEVEMENT_ID_4";
    public const string achievement_test_achievement_5 = "YOUR_ACHIEVEMENT_ID_5";
    public const string achievement_test_achievement_1 = "YOUR_ACHIEVEMENT_ID_1";
}
public enum IOSDateTimePickerMode : int {
    Time = 1,
    Date = 2,
    DateAndTime = 3,
    CountdownTimer = 4,
}
public enum IOSDialogResult : int {
    YES = 0,
    NO = 1,
    RATED = 2,
    REMIND = 3,
    DECLINED = 4,
}
public enum IOSGalleryLoadImageFormat : int {
    PNG = 0,
    JPEG = 1,
}
public enum ISD_PlistValueTypes : int {
    String = 0,
    Integer = 1,
    Float = 2,
    Boolean = 3,
    Array = 4,
    Dictionary = 5,
}
public enum ISN_Bool : int {
    /// <summary>
    /// Yes is 0 and No is 1, which is the reverse of the usual 1-for-true convention.
    /// </summary>
    Yes = 0,
    No = 1,
}
public enum ISN_ImageSource : int {
    Library = 0,
    Album = 1,
    Camera = 2,
}
public enum ISN_InAppType : int {
    Consumable = 0,
    NonConsumable = 1,
}
public enum ISN_InterfaceIdiom : int {
    Phone = 0,
    Pad = 1,
    /// <summary>
    /// Undefined is -1, so default(ISN_InterfaceIdiom) is Phone, not Undefined.
    /// </summary>
    Undefined = -1,
}
public enum InAppPurchaseState : int {
    Purchased = 0,
    Failed = 1,
    Deferred = 2,
    Restored = 3,
}
public enum MP_MusicPlaybackState : int {
    Stopped = 0,
    Playing = 1,
    Paused = 2,
    MPMInterrupted = 3,
    SeekingForward = 4,
    SeekingBackward = 5,
}
public enum MP_MusicRepeatMode : int {
    Default = 0,
    None = 1,
    One = 2,
    All = 3,
}
public enum MP_MusicShuffleMode : int {
    Default = 0,
    Off = 1,
    Songs = 2,
    Albums = 3,
}
public enum iAdGravity : int {
    TOP = 0,
    BOTTOM = 1,
}
