// The game's constants: the ids of its dialogs and sounds and the keys of its silver-coin daily
// attributes.
public static class Constants
{
    public static class Enums
    {
        /// <summary>
        /// A dialog's id is also the name of its object under the UI root.
        /// </summary>
        public enum DlgId
        {
            DlgTurntable,
            DlgCoin,
            DlgDiamonds,
            DlgNotice
        }

        /// <summary>
        /// A sound's id is also the name of its clip.
        /// </summary>
        public enum SoundId
        {
            SoundTurntable,
            SoundCoin
        }
    }

    public enum CoinDailyAttribute
    {
        AttributeDailyIncome
    }
}
