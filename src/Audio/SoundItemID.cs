namespace GP.Audio
{
    /// <summary>
    /// Every sound the game can ask the AudioManager to play.
    /// The AudioManager's database registers one name per sound while the callers grew their own names for some of them,
    /// so those names are second names of the same value (e.g. BombPlace = BombPlaced) and find the same sound.
    /// NB the order matters: AudioManager.PlaySound silences every id from MenuCancel to Magic (the mobile game has no
    /// menu sounds), so the menu sounds stay together at the end and the game sounds stay outside that range.
    /// </summary>
    public enum SoundItemID
    {
        //-------------------
        // game sounds
        //-------------------
        Alarm,
        BadgeAppeared,
        BombPlaced,
        /// <summary>
        /// A second name shares the value of the name above it. The next new name counts on from
        /// that value, so BombUndone follows BombPlaced directly.
        /// </summary>
        BombPlace = BombPlaced,
        BombUndone,
        BombUndo = BombUndone,

        // blocks
        BlockIdle,
        BlockHurry1_Standard,
        BlockMarkerPop = BlockHurry1_Standard,
        BlockSignpost,
        BlockFear = BlockSignpost,
        BlockRocket,
        BlockFly = BlockRocket,
        BlockWhee,
        BlockGiggle = BlockWhee,
        BlockOh,
        BlockSurprise = BlockOh,
        ScorePaper1,
        BlockScoreEffectLow = ScorePaper1,
        ScorePaper2,
        BlockScoreEffectMed = ScorePaper2,
        ScorePaper3,
        BlockScoreEffectHigh = ScorePaper3,
        BlockWin,
        BlockScoreVoice = BlockWin,
        BlockWin1Time,
        BlockScoreHighCombo = BlockWin1Time,
        BlockSneeze,
        Zipper,
        BlockTalkingTutorial = Zipper,
        BlockIron,
        BlockTalkingTutorialIron = BlockIron,

        // chests
        ChestOpen,
        ChestRattle,
        ChestMoney,

        // collisions, strongest first
        Collision_Bomb_Platform,
        CollisionStrong = Collision_Bomb_Platform,
        Collision_Body_or_Wheel_1,
        CollisionMedium = Collision_Body_or_Wheel_1,
        Collision_Body_or_Wheel_2,
        CollisionWeak = Collision_Body_or_Wheel_2,

        // weapons
        Disintegrate,
        Explosion,
        Exploder,
        Hiss,

        HeartPickup,
        Pickup = HeartPickup,

        // interstitial screens
        BabyDummy,
        SmokePuff,
        SwordSwipe,

        // silenced on its own by AudioManager.PlaySound
        HUDSelect,

        // level results
        GoodGame,
        Wipeout = GoodGame,
        BadGame,
        Failure = BadGame,
        Hurry,

        // HUD
        ThresholdAppears,
        ThresholdLineShow = ThresholdAppears,
        TemperatureHot,
        ScoreTemperatureHigh = TemperatureHot,
        TemperatureCold,
        ScoreTemperatureMedium = TemperatureCold,

        // only AudioManagerSimple knows this one
        Test_TilerPlaced_Effect,

        //-------------------
        // menu sounds: MenuCancel to Magic are silenced
        //-------------------
        MenuCancel,
        MenuError,
        MenuMove,
        MenuSwoosh,
        MenuSelect,
        MenuLEDTick,
        Medal1,
        MenuMedalAppear = Medal1,
        /// <summary>
        /// End of the silenced range. Names added after it would fall outside the range.
        /// </summary>
        Magic,
        MenuTwinkles = Magic,
    }
}
