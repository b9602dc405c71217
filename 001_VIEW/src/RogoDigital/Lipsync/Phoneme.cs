/*
 * Ten phoneme groups with implicit values 0 to 9; AI is the default and Rest is 9.
 */
namespace RogoDigital.Lipsync {
    public enum Phoneme {
        AI,
        E,
        U,
        O,
        CDGKNRSThYZ,
        FV,
        L,
        MBP,
        WQ,
        Rest,
    }
}
