/*
 * Queues, throttles and plays the game's sound effects, keeps the effects volume in a saved
 * options record, and draws a small debug panel showing queue counts. Game code calls PlaySound
 * with a SoundItemID. It looks the ID up in the table built by LoadContentDeferred, makes a random
 * draw to decide whether to play at all, randomises the pitch, picks one of the item's clips and
 * appends a queue entry, returning a handle that StopSound accepts. Nothing sounds at that point:
 * Update ages and prunes the queue, caps it at 12 entries, and starts at most one waiting entry
 * per call once more than 0.05 s have passed since the last start. LoadContentDeferred must have
 * run before the first PlaySound, and Initialize must run before LoadContent, because loading and
 * saving options go through the screen manager's storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GP.Helpers;
using GP.Storage;
using GP.Presentation;

namespace GP.Audio
{
    /// <summary>
    /// The constructor registers this as a game service, so other components fetch it by type; as a
    /// DrawableGameComponent its Update and Draw are called by the game each frame while it is
    /// enabled and visible.
    /// </summary>
    public class AudioManager : DrawableGameComponent, ILoadContentDeferrable
    {
        /// <summary>
        /// Taken from the game's static service container in Initialize; supplies the
        /// DebugAudioEnabled flag read by Update, Draw and PlaySound, and the StorageManager used
        /// for the options file.
        /// </summary>
        private ScreenManager _screenManager;
        private ContentManager _content;
        /// <summary>
        /// Holds the persisted effects volume; it is replaced on every LoadAudioOptionsData call
        /// and written by SaveAudioOptionsData, so it must exist before EffectsVolume is first set.
        /// </summary>
        private AudioOptionsData _audioOptionsData;
        /// <summary>
        /// Set only when SoundEffectInstance.Play throws in Update, and nothing in this class
        /// clears it, so from then on PlaySound returns 0 and Update skips all queue work for the
        /// rest of the run.
        /// </summary>
        private bool _isAudioDisabled;
        /// <summary>
        /// A null or empty filter lets every sound ID pass IsSoundIDRelevantForDebug.
        /// </summary>
        private string _debugFilter;

        /// <summary>
        /// Volume as a whole percentage from 0 to 100; always stored through WrapVolume.
        /// </summary>
        private int _effectsVolume;
        /// <summary>
        /// The setter wraps the value, saves the options record and then sets the global
        /// SoundEffect.MasterVolume, so every sound, queued or already playing, is scaled; for
        /// example 90 gives a master volume of 0.9.
        /// </summary>
        public int EffectsVolume { get { return _effectsVolume; } set { _effectsVolume = WrapVolume(value); SaveAudioOptionsData(); SoundEffect.MasterVolume = _effectsVolume / 100.0f; } }

        /// <summary>
        /// Wraps rather than clamps, so stepping up past 100 lands on 0 and stepping below 0 lands
        /// on 100; for example 105 returns 0 and -5 returns 100, while 0 and 100 pass through
        /// unchanged.
        /// </summary>
        private int WrapVolume(int vol)
        {
            if (vol > 100) return 0;
            else if (vol < 0) return 100;
            else return vol;
        }

        //----------------------------
        // sound effects
        //----------------------------
        private List<SoundEffectQueueItem> _soundEffectQueue;
        /// <summary>
        /// Starts at 1 and only increases, so 0, which PlaySound returns when nothing was queued,
        /// never names a queued entry.
        /// </summary>
        private int _soundEffectInstanceNextHandle = 1;

        /// <summary>
        /// Counts entries evicted by the overflow pass in Update; it is only read for the debug
        /// log.
        /// </summary>
        private int _soundEffectsStoppedCounter = 0;
        /// <summary>
        /// Seconds since the last instance was started; Update adds each frame's elapsed time and
        /// resets it to 0 after every start, so it gates how often queued sounds begin.
        /// </summary>
        private float _soundEffectsDelayBetweenPlaying = 0.0f;

        /// <summary>
        /// The largest queue length seen since construction, shown by Draw as a high-water mark.
        /// </summary>
        private int _queueMaxCounter = 0;

        /// <summary>
        /// Loaded in LoadContent and stretched by Draw into the translucent panel behind the debug
        /// text.
        /// </summary>
        private Texture2D _blankTexture;
        /// <summary>
        /// Top-left corner of the debug text before Initialize converts it with
        /// ToCurrentBackBuffer.
        /// </summary>
        private Vector2 _topLeftHUDSpace = new Vector2(1000f, 143f);
        /// <summary>
        /// Panel origin, set in Initialize 5 units up and to the left of _topLeftHUDSpace so the
        /// text sits inside a margin.
        /// </summary>
        private Vector2 _transpPos;
        private Color _transpCol;
        /// <summary>
        /// Vertical step between the two debug text lines, applied once in Initialize.
        /// </summary>
        private float _lineIncrementHUDSpace = 30f;
        private Vector2 _queueCountPos;
        private Vector2 _queueMaxPos; 
        private SpriteBatch _spriteBatch;
        private SpriteFont _spriteFont;

        /// <summary>
        /// Maps each SoundItemID to its clips and playback rules. It stays null until
        /// LoadContentDeferred runs, and PlaySound indexes it directly, so an ID with no entry
        /// throws KeyNotFoundException.
        /// </summary>
        private Dictionary<SoundItemID, SoundItem> _soundItems;

        /// <summary>
        /// Total game time in seconds at the latest Update. PlaySound stamps new requests with it
        /// and Update measures each entry's age against it, so ages advance only while Update is
        /// being called.
        /// </summary>
        private float _timeStamp;

        //-----------------
        // construction
        //-----------------
        public AudioManager(Game game) : base(game){

            Logging.WriteLine("LOG: AudioManager Constructor");

            // Registering here lets other components find this manager by type even before
            // Initialize has run.
            game.Services.AddService(typeof(AudioManager), this);
            // A private ContentManager, so UnloadContent releases only the assets this class
            // loaded.
            _content = new ContentManager(game.Services);
            _content.RootDirectory = "Content";
        }

        //---------------------
        // initializaton
        //---------------------
        public override void Initialize(){

            Logging.WriteLine("LOG: AudioManager.Initialize");

            // Must be fetched before base.Initialize at the end of this method, because that base
            // call runs LoadContent, which reads and saves options through this screen manager.
            _screenManager = (ScreenManager)GerbilPhysicsGame.GameServices.GetService(typeof(ScreenManager));

            // The initial capacity matches the 12-entry cap that Update enforces.
            _soundEffectQueue = new List<SoundEffectQueueItem>(12);

            // dims for the debug audio queue display 
            float xPos = _topLeftHUDSpace.X;
            float yPos = _topLeftHUDSpace.Y;

            // The 5-unit margin is applied before conversion; the fixed rectangle size that Draw
            // uses is not converted.
            _transpPos = new Vector2(xPos - 5, yPos - 5).ToCurrentBackBuffer(); ;
            _transpCol = new Color(0, 0, 0, 142);

            _queueCountPos = new Vector2(xPos, yPos).ToCurrentBackBuffer();
            // The increment inside the call puts the second line one _lineIncrementHUDSpace below
            // the first before conversion; for example 143 becomes 173.
            _queueMaxPos = new Vector2(xPos, yPos += _lineIncrementHUDSpace).ToCurrentBackBuffer();
            
            // In XNA a DrawableGameComponent's base Initialize calls LoadContent, so this call has
            // to stay last.
            base.Initialize();
        }

        //-------------------
        // on every frame
        //------------------
        public override void Update(GameTime gameTime){

            base.Update(gameTime);
            
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            _timeStamp = (float)gameTime.TotalGameTime.TotalSeconds;
            // The play gate accumulates before the disabled check, so it keeps growing even when
            // audio is off.
            _soundEffectsDelayBetweenPlaying += elapsed;

            // Once audio is disabled the queue is left as it is: no pruning, no overflow handling
            // and no new starts.
            if (_isAudioDisabled)
            {
                return;
            }

            // run through our queue manager

            foreach(SoundEffectQueueItem item in _soundEffectQueue){

                // mark those who've completed
                if(item.SoundEffectInstance != null && item.SoundEffectInstance.State == SoundState.Stopped){
                    // This check is also how an entry stopped by the 8 s rule on an earlier frame
                    // finally leaves the queue.
                    item.IsForDeletion = true;
                }

                // mark for deletion those we started some time ago
                float age = _timeStamp - item.TimeStampRequested;

                // bad hack for now, TimeCritical very short-live sounds can get stuvk in the queue if we dont play because minimum delay between sounds
                // see if we need to watch for any other short-lived non-looped type sounds too. 
                // i have a feeling this is a bigger bug caused by setting _soundEffectsDelayBetweenPlaying too high in the playing loop, but
                // we dont want sounds to glitch in and then (continue playing or some other glitch) so for now it stays.

                if (item.SoundEffectPriority == SoundEffectPriority.TimeCritical && item.SoundEffectInstance == null && age > 0.12f){
                    // Applies only to TimeCritical entries still waiting for an instance. At a
                    // steady 60 frames per second the gate needs four frames of 0.0167 s to pass
                    // 0.05 s, so a third TimeCritical request queued in one burst waits past 0.12
                    // s and is dropped unheard.
                    item.IsForDeletion = true;
                }

                // Entries older than 8 s are retired whatever their priority, including
                // MustBePlayed entries and looped Hiss entries.
                if(age > 8f){
                    if(item.SoundEffectInstance != null){
                        // A playing entry is only stopped here; it is removed on a later Update,
                        // once its state reads Stopped, by the first check above.
                        if(item.SoundEffectInstance.State != SoundState.Stopped){
                            item.SoundEffectInstance.Stop();
                        }else{
                            item.IsForDeletion = true;
                        }
                    }else{
                        item.IsForDeletion = true;
                    }
                }
            }
        
            // now remove all old items marked for deletion
            _soundEffectQueue.RemoveAll(item => item.IsForDeletion);    

            // if we exceed the maximum length of the sound effect queue, then run more aggressive removals
            int numberOverQueue = _soundEffectQueue.Count - 12; 

            // The overflow is counted after normal pruning; for example 15 remaining entries give
            // an overflow of 3.
            if(numberOverQueue > 0){
                int removedCounter = 0;

                if(_screenManager.DebugAudioEnabled)
                {
                    Logging.WriteLine("LOG: AUDIO: Queue overflowed by {0}, attempting to clear...", numberOverQueue);
                }

                // Walks from the front, so the oldest entries that are not MustBePlayed go first,
                // whether they are playing or waiting; MustBePlayed entries are never evicted
                // here, so the queue can stay above 12.
                foreach(SoundEffectQueueItem item in _soundEffectQueue){

                    // dont delete MustBePlayed items
                    if (item.SoundEffectPriority != SoundEffectPriority.MustBePlayed)
                    {  
                        // The instance is stopped now, and the entry leaves with the RemoveAll
                        // after this loop.
                        item.IsForDeletion = true;
                        _soundEffectsStoppedCounter++;
                        removedCounter++;

                        if (item.SoundEffectInstance != null)
                        {
                            item.SoundEffectInstance.Stop();
                        }

                        if (_screenManager.DebugAudioEnabled)
                        {
                            string instanceStatus;

                            if(item.SoundEffectInstance != null){
                                instanceStatus = item.SoundEffectInstance.State.ToString();
                            }else{
                                instanceStatus = "NotPlayingYet";
                            }

                            Logging.WriteLine("LOG: AUDIO: Removed soundItemID {0} which was in status {1}, total binned = {2}",
                                item.SoundItemID, instanceStatus, _soundEffectsStoppedCounter);
                        }
                    }

                    // The counter counts only evicted entries and is checked after each one, so
                    // eviction stops once one more than the overflow has been marked; with an
                    // overflow of 2 and no MustBePlayed entries at the front, three entries go and
                    // 11 remain.
                    if(removedCounter > numberOverQueue){
                        break;
                    }
                }

                // remove again those who are marked
                _soundEffectQueue.RemoveAll(item => item.IsForDeletion);  
            }
            
            // just to check
            numberOverQueue = _soundEffectQueue.Count - 12; 
            // This happens only when MustBePlayed entries keep the queue above 12; it is logged on
            // every Update while it lasts, whatever the debug flag.
            if(numberOverQueue > 0){
                Logging.WriteLine("LOG: AUDIO: Queue overflowed by {0}, shouldnt happen often - check", numberOverQueue);
            }

            // Measured after pruning, so a burst trimmed in the same Update does not raise the
            // mark.
            _queueMaxCounter = Math.Max(_queueMaxCounter, _soundEffectQueue.Count);

            // wait a bit before playing... this curbs problem with sounds that aren't relevant any more sounding late 
            // if the pause screen is activated. They sit in the queue not yet playing because it waits for
            // an update event - a pause screen stops an update event! The issue here is only with sounds that arent time critical and can happen otherwise in a busy scene

            if (_soundEffectsDelayBetweenPlaying > 0.05f)
            {

                // Queue order is request order, so the oldest waiting entry is started first.
                foreach (var item in _soundEffectQueue){

                    // Entries that already have an instance are skipped; a null instance is the
                    // only sign that an entry is still waiting.
                    if (item.SoundEffectInstance == null){

                        // Each entry gets its own instance, so the same clip can overlap itself;
                        // volume, pitch and pan come from the values PlaySound stored.
                        item.SoundEffectInstance = item.SoundEffect.CreateInstance();
                        item.SoundEffectInstance.Volume = item.Volume;
                        item.SoundEffectInstance.Pitch = item.Pitch;
                        item.SoundEffectInstance.Pan = item.Pan;

                        // Hiss is the only looped ID here; it ends only through StopSound, the 8 s
                        // age rule or unloading, because MustBePlayed protects it from overflow
                        // eviction.
                        if(item.SoundItemID == SoundItemID.Hiss){
                            // loop this one
                            item.SoundEffectInstance.IsLooped = true;
                        }

                        try{
                            // If Play throws, the flag disables all later audio, but the lines
                            // below still run for this entry, so the delay is reset and, with
                            // debug on, the start is still logged.
                            item.SoundEffectInstance.Play();
                        }catch ( Exception exc)
                        {
                            // android sometimes hangs here
                            Logging.WriteLine("LOG: AUDIO: PANIC audio disabled due to exception: " + exc.Message);
                            _isAudioDisabled = true;
                        }
                        
                        // set again after playing to try and eliminate glitches
                        item.SoundEffectInstance.Volume = item.Volume;

                        // reset the delay counter
                        _soundEffectsDelayBetweenPlaying = 0.0f;

                        // Logs the wait between request and start, measured in seconds of game
                        // time.
                        if (_screenManager.DebugAudioEnabled && IsSoundIDRelevantForDebug(item.SoundItemID))
                        {
                            float timeWaitedInMs = _timeStamp - item.TimeStampRequested;
                            Logging.WriteLine("LOG: AUDIO: Update played a SoundEffectInstance for SoundItemID {0}, delay was {1} s",
                                item.SoundItemID, timeWaitedInMs);
                        }

                        // only play one per reporting level to curb queue completion issues
                        break;
                    }
                }    
            }
         }

        /// <summary>
        /// The filter is stored exactly as given, while IsSoundIDRelevantForDebug compares it with
        /// lower-cased ID names, so only a lower-case filter such as "collision" can match.
        /// </summary>
        public void SetDebugFilter(string filter)
        {
            _debugFilter = filter;
            Logging.WriteLine("LOG: AudioManager Debug Filter set to: {0}", filter);
        }

        //------------------
        // on every frame
        //------------------
        public override void Draw(GameTime gameTime){

            // The panel draws only while the screen manager's debug flag is set, and it needs
            // LoadContent to have created the sprite batch, font and blank texture.
            base.Draw(gameTime);
            if (!_screenManager.DebugAudioEnabled) return;

                
            // debug logs, if active
            _spriteBatch.Begin();

            // transparent background for audio queue display
            Rectangle transpRect = new Rectangle(
                                        (int)_transpPos.X, 
                                        (int)_transpPos.Y, 
                                        130, 
                                        85);

            // Tinting the blank texture with alpha 142 of 255 gives a partly see-through black
            // panel, 130 by 85, at the converted origin.
            _spriteBatch.Draw(_blankTexture, transpRect, _transpCol);

            // queue count
            string queueCountStr = string.Format("Aud.Queue: {0}", _soundEffectQueue.Count.ToString("0"));
            // Shows _queueMaxCounter, the largest post-pruning queue length since construction.
            string queueMaxStr = string.Format("Aud.Q Max: {0}", _queueMaxCounter.ToString("0"));
            Color col = Color.White;

            _spriteBatch.DrawString(_spriteFont, queueCountStr, _queueCountPos, col);
            _spriteBatch.DrawString(_spriteFont, queueMaxStr, _queueMaxPos, col);

            _spriteBatch.End();
        }

        /// <summary>
        /// Returns 0 when the ID is a skipped menu sound, when audio is disabled, or when the
        /// probability draw declines the request. A nonzero handle means only that the request was
        /// queued, since it may still be evicted or dropped before it starts.
        /// </summary>
        public int PlaySound(SoundItemID soundItemID, float volume, float pitch, float pan){

            // PATCH - mobile game does not have menu sounds
            if ((int)soundItemID >= (int)SoundItemID.MenuCancel && (int)soundItemID <= (int)SoundItemID.Magic || soundItemID == SoundItemID.HUDSelect)
            {
                // Compares enum values numerically, so every ID whose value lies between
                // MenuCancel and Magic inclusive, plus HUDSelect, is skipped; reordering the enum
                // changes which sounds this covers.
                return 0;
            }

            if (_isAudioDisabled){
                return 0;
            }
            
            // Starts at 0 so that every path that queues nothing returns 0.
            int handle = 0;

            // avoid RangeExceptions from sound generators that might overflow the allowed range
            volume = MathHelper.Clamp(volume, 0, 1);
            // The caller's pitch is held to 0..1 before the variance is added; pan is passed
            // through unchanged.
            pitch = MathHelper.Clamp(pitch, 0, 1);
            volume = MathHelper.Clamp(volume, 0, 1);
       
            // look up the SoundItem from the database 
            SoundItem soundItem = _soundItems[soundItemID];

            // apply probability of playing
            if( RandomHelper.NextFloat() <= soundItem.ProbabilityOfPlayingAtAll ){
               
                // apply variance to Pitch
                pitch += RandomHelper.NextFloat(-soundItem.PitchVariance, soundItem.PitchVariance);
                // The variance can push pitch either way, so the final clamp is -1..1, the range
                // SoundEffectInstance accepts; for example 0.9 plus a draw of 0.15 gives 1.05,
                // which is clamped to 1.
                pitch = MathHelper.Clamp(pitch, -1, 1);

                // some sound items have multiple sound effects to choose from   
                SoundEffect soundEffect = soundItem.SoundEffects.GetRandomEntry();

                // The item's priority is copied into the entry because Update's removal rules read
                // it from the entry, not from the table.
                SoundEffectQueueItem queueItem = new SoundEffectQueueItem {
                        Handle = _soundEffectInstanceNextHandle, // for setting in/out from the gameplay script, for persistent sounds
                        SoundItemID = soundItemID, // a context for logging
                        Volume = volume,
                        Pitch = pitch, 
                        Pan = pan, 
                        TimeStampRequested = _timeStamp,
                        SoundEffect = soundEffect,
                        SoundEffectPriority = soundItem.SoundEffectPriority

                };

                // some vars we need to keep ahold of
                _soundEffectInstanceNextHandle++;

                // add to queue 
                _soundEffectQueue.Add(queueItem);

                if (_screenManager.DebugAudioEnabled && IsSoundIDRelevantForDebug(queueItem.SoundItemID))
                {
                    Logging.WriteLine("LOG: AUDIO: PlaySound received request to play soundID {0}, handle is {1}", queueItem.SoundItemID, queueItem.Handle);
                }

                // The handle is returned although nothing plays until a later Update starts the
                // entry.
                handle = queueItem.Handle;
            }
            else{
                handle = 0;
            }
            
            return handle;
        }

        /// <summary>
        /// Returns true for every ID when no filter is set; otherwise an ID matches when its
        /// lower-cased enum name contains the filter, e.g. "collision" matches
        /// Collision_Bomb_Platform through "collision_bomb_platform".
        /// </summary>
        public bool IsSoundIDRelevantForDebug(SoundItemID soundItemID)
        {
            if (_debugFilter == null || _debugFilter == string.Empty){
                return true;
            }
            

            string soundItemIDStr = soundItemID.ToString().ToLower();
            if (soundItemIDStr.Contains(_debugFilter))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Stops and removes the entry with this handle at once, whether it is playing or still
        /// waiting; a handle of 0, or one already removed, matches nothing and leaves the queue
        /// unchanged.
        /// </summary>
        public void StopSound(int handle)
        {


            foreach (SoundEffectQueueItem item in _soundEffectQueue)
            {
                if (handle == item.Handle)
                {
                    if (item.SoundEffectInstance != null)
                    {
                        item.SoundEffectInstance.Stop();
                    }

                    // Entries are marked here and removed after the loop, because removing from
                    // the list while enumerating it would throw.
                    item.IsForDeletion = true;
                }
            }

            // now remove all old items marked for deletion
            _soundEffectQueue.RemoveAll(item => item.IsForDeletion);   
        }


        //------------------------------
        // loading content - standard
        //------------------------------
        protected override void LoadContent(){

            // Setting the property rather than the field runs WrapVolume, saves the record and
            // sets MasterVolume, so even a volume just loaded is written back; a missing or
            // unreadable file falls back to 90, which is saved as a new record the same way.
            if( LoadAudioOptionsData() ){
                EffectsVolume = _audioOptionsData.EffectsVolume;
            }else{
                // record doesnt exist or file is corrupted, so make a new one
                EffectsVolume = 90;
            }

            // The sprite batch is used only by Draw's debug panel.
            _spriteBatch = new SpriteBatch(base.GraphicsDevice);

            // Only the debug panel uses this font and the blank texture; sound clips are loaded
            // separately in LoadContentDeferred.
            _spriteFont = _content.Load<SpriteFont>(@"Fonts\monitorFont");
            _blankTexture = _content.Load<Texture2D>(@"Textures\System\blank");

            base.LoadContent();
        }

        // a method to get or make file for options
        private bool LoadAudioOptionsData(){

            // A fresh default record is created first, so if no file exists or loading fails,
            // _audioOptionsData is still a usable object for the next save.
            _audioOptionsData = new AudioOptionsData();

            // The file is looked up by the record's type; true is returned only when the file
            // exists and loads.
            if( _screenManager.StorageManager.FileExists(_audioOptionsData.GetType()) ){

                try
                {
                    _audioOptionsData = (AudioOptionsData)_screenManager.StorageManager.Load(_audioOptionsData.GetType());
                    return true;
                }
                catch (Exception e)
                {
                    // this can happen sometimes if file has been corrupted. We dont want it to crash so log an message and recreate the file next save time
                    Logging.WriteLine("LOG: WARNING: AudioManager.LoadAudioOptionsData failed although file exists:", e.Message);
                    // On failure the fresh record from above is kept; LoadContent then sets the
                    // volume to 90, and its save writes a new record in place of the unreadable
                    // file.
                    return false;
                }
            }

            return false;
        }

        // a method to save options data settings from a call to this property setter
        private void SaveAudioOptionsData(){
            
            // Copies the already wrapped volume; this runs inside the EffectsVolume setter before
            // MasterVolume is updated, so a failed save still changes the audible volume.
            _audioOptionsData.EffectsVolume = EffectsVolume;

            try{
                // Storage errors are logged and swallowed, so a failed save leaves the in-memory
                // volume in effect.
                _screenManager.StorageManager.Save(_audioOptionsData);
            }
            catch (Exception e)
            {
                // this can happen sometimes if file has been corrupted. We dont want it to crash so log an message and recreate the file next save time
                Logging.WriteLine("LOG: WARNING: AudioManager.SaveAudioOptionsData failed:", e.Message);
            }
        }



        //-------------------
        // load content - deferred
        //-------------------
        public void LoadContentDeferred(){

            // A new dictionary is made on each call, so the entries below are added fresh;
            // Dictionary.Add throws on a duplicate key, so each SoundItemID may appear only once
            // in this method.
            _soundItems = new Dictionary<SoundItemID, SoundItem>();

            //-------------------------
            // set up sounds
            //-------------------------

            _soundItems.Add(SoundItemID.Alarm, new SoundItem {

                SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Alarm\alarm_01"),
                    _content.Load<SoundEffect>(@"Audio\Alarm\alarm_02"),
                }
            });

            // Items that leave SoundEffectPriority or ProbabilityOfPlayingAtAll unset take
            // SoundItem's own defaults for them.
            _soundItems.Add(SoundItemID.BadgeAppeared, new SoundItem {
            
                PitchVariance = 0.1f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Bomb\regen_01"),
                }
            });

            _soundItems.Add(SoundItemID.BombPlaced, new SoundItem { 

                PitchVariance = 0.15f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Bomb\place_02"),
                }
            });

            _soundItems.Add(SoundItemID.BombUndone, new SoundItem {

                PitchVariance = 0.15f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Bomb\bombUndo"),
                }
            });

            // A ProbabilityOfPlayingAtAll of 0.4 lets a request through only when PlaySound's
            // random draw is at or below 0.4; other requests return handle 0.
            _soundItems.Add(SoundItemID.BlockIdle, new SoundItem { 
            
                PitchVariance = 0.1f,
                ProbabilityOfPlayingAtAll = 0.4f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_idle_tumtetum_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_idle_tumtetum_02"),
                }
            });

            // set up some sounds for hurries - different varieties
            _soundItems.Add(SoundItemID.BlockHurry1_Standard, new SoundItem { 

                PitchVariance = 0.1f,
                ProbabilityOfPlayingAtAll = 1.0f, // this sound on foolish would definitely happen
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_marker_pop_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_marker_pop_02"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_marker_pop_03"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_marker_pop_04"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_marker_pop_05"),
                }
            }); 

            // At 0.01 a request is queued only when the draw is at or below 0.01, so most
            // BlockSignpost requests return 0.
            _soundItems.Add(SoundItemID.BlockSignpost, new SoundItem{

                PitchVariance = 0.1f,
                ProbabilityOfPlayingAtAll = 0.01f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_fear_safe_02"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_oh_surprise_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_what_is_that_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_what_is_that_02"),
                }
            }); 

            // PlaySound picks from this list with GetRandomEntry, so a clip listed twice, like
            // block_whee_01 here, has two chances in the pick.
            _soundItems.Add(SoundItemID.BlockRocket, new SoundItem {

                PitchVariance = 0.15f,
                ProbabilityOfPlayingAtAll = 0.2f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_fly_oh_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_fly_oh_02"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_fly_ah_short_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_fly_oh_short_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_fly_wee_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_whee_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_whee_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_whee_02"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_oh_01"),
                }
            }); 

            _soundItems.Add(SoundItemID.BlockWhee, new SoundItem {

                PitchVariance = 0.3f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_giggle_01"),
                }
            });

            _soundItems.Add(SoundItemID.BlockOh, new SoundItem {

                PitchVariance = 0.1f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_fly_oh_01"),
                }
            });


            _soundItems.Add(SoundItemID.ScorePaper1, new SoundItem { 

                PitchVariance = 0.1f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_score_01_low"),
                }
            });

            _soundItems.Add(SoundItemID.ScorePaper2, new SoundItem {

                PitchVariance = 0.1f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_score_01_med"),
                }
            });

            _soundItems.Add(SoundItemID.ScorePaper3, new SoundItem {
            
                PitchVariance = 0.1f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_score_01_high"),
                }
            });

            _soundItems.Add(SoundItemID.BlockWin, new SoundItem {

                PitchVariance = 0.1f,
                ProbabilityOfPlayingAtAll = 0.1f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_score_yeah_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_score_made_it_01"),
                }
            });

            _soundItems.Add(SoundItemID.BlockWin1Time, new SoundItem {

                PitchVariance = 0.2f,
                ProbabilityOfPlayingAtAll = 0.2f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_score_yeah_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_score_made_it_01"),
                }
            });

            _soundItems.Add(SoundItemID.BlockSneeze, new SoundItem { 
            
                PitchVariance = 0.2f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect>{
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_sneeze_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_sneeze_02"),
                }
            });

            _soundItems.Add(SoundItemID.Zipper, new SoundItem {

                PitchVariance = 0.0f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_hi_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_hey_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_fly_ah_short_01"),
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_fly_oh_short_01"),
                }
            });

            _soundItems.Add(SoundItemID.BlockIron, new SoundItem { 
            
                PitchVariance = 0.0f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Blocks\block_iron_oh_01"),
                }
            });


            _soundItems.Add(SoundItemID.ChestOpen, new SoundItem {

                PitchVariance = 0.3f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Menus\chest_open_01"),
                }
            });

            _soundItems.Add(SoundItemID.ChestRattle, new SoundItem {

                PitchVariance = 0.3f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Menus\chest_rattle_01"),
                }
            });

            _soundItems.Add(SoundItemID.ChestMoney, new SoundItem {

                PitchVariance = 0.3f,
                ProbabilityOfPlayingAtAll = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Menus\chest_money_01"),
                }
            });

            // TimeCritical items like these collisions are the ones Update drops if they have not
            // started within 0.12 s of the request.
            _soundItems.Add(SoundItemID.Collision_Bomb_Platform, new SoundItem {

                SoundEffectPriority = SoundEffectPriority.TimeCritical,
                PitchVariance = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Collisions\thump_01"),
                    _content.Load<SoundEffect>(@"Audio\Collisions\thump_02"),
                }
            });

            _soundItems.Add(SoundItemID.Collision_Body_or_Wheel_1, new SoundItem {

                SoundEffectPriority = SoundEffectPriority.TimeCritical,
                PitchVariance = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Collisions\Body_Hit_05"),
                    _content.Load<SoundEffect>(@"Audio\Collisions\Body_Hit_06"),
                    _content.Load<SoundEffect>(@"Audio\Collisions\Body_Hit_07"),
                    _content.Load<SoundEffect>(@"Audio\Collisions\Body_Hit_08"),
                    _content.Load<SoundEffect>(@"Audio\Collisions\Body_Hit_09"),
                    _content.Load<SoundEffect>(@"Audio\Collisions\Body_Hit_10"),
                }
            });

            _soundItems.Add(SoundItemID.Collision_Body_or_Wheel_2, new SoundItem {

                SoundEffectPriority = SoundEffectPriority.TimeCritical,
                PitchVariance = 0.5f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Collisions\Body_Hit_07"),
                }
            });

            // MustBePlayed items are exempt from overflow eviction in Update, but the 8 s age rule
            // still retires them.
            _soundItems.Add(SoundItemID.Disintegrate, new SoundItem {

                SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 0.5f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Disintegrate\magic_01"),
                }
            });

            _soundItems.Add(SoundItemID.Explosion, new SoundItem {

                SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Bomb\explosion_01"),
                    _content.Load<SoundEffect>(@"Audio\Bomb\explosion_02"),
                    _content.Load<SoundEffect>(@"Audio\Bomb\explosion_03"),
                    _content.Load<SoundEffect>(@"Audio\Bomb\explosion_04"),
                }
            });

            _soundItems.Add(SoundItemID.Exploder, new SoundItem {

                SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 1.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Bomb\exploder"),
                }
            });

            // Update loops Hiss when it starts; with a PitchVariance of 0 it plays at the caller's
            // pitch after the 0..1 clamp.
            _soundItems.Add(SoundItemID.Hiss, new SoundItem { 

                SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 0.0f,
                SoundEffects = new List<SoundEffect> { 
                    _content.Load<SoundEffect>(@"Audio\Bomb\hiss_01"),
                    _content.Load<SoundEffect>(@"Audio\Bomb\hiss_02"),
                }
            });

            _soundItems.Add(SoundItemID.HeartPickup, new SoundItem {

                SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 0.35f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\HUD\pickup_01"),
                }
            });


            //--------------------------
            // dedicated methods for simple sounds
            //--------------------------
            AddSoundSimple(SoundItemID.MenuCancel, _content.Load<SoundEffect>(@"Audio\Menus\menu_cancel_01"), 0.0f);
            // MenuCancel, the lower bound of the range PlaySound refuses, and HUDSelect below are
            // loaded here, but PlaySound returns 0 for them; the other IDs are refused only if
            // their enum values fall within that range.
            AddSoundSimple(SoundItemID.MenuError, _content.Load<SoundEffect>(@"Audio\Menus\menu_error_01"), 0.0f);
            AddSoundSimple(SoundItemID.MenuMove, _content.Load<SoundEffect>(@"Audio\Menus\menu_move_01"), 0.0f);
            AddSoundSimple(SoundItemID.MenuSwoosh, _content.Load<SoundEffect>(@"Audio\Menus\menu_swoosh_01"), 0.0f);
            AddSoundSimple(SoundItemID.MenuSelect, _content.Load<SoundEffect>(@"Audio\Menus\menu_select_01"), 0.0f);

            // this is for interstitial screens
            AddSoundSimple(SoundItemID.BabyDummy, _content.Load<SoundEffect>(@"Audio\Interstitials\Baby_Dummy_01"), 0.0f);
            AddSoundSimple(SoundItemID.SmokePuff, _content.Load<SoundEffect>(@"Audio\Interstitials\Smoke_Puff_01"), 0.0f);
            AddSoundSimple(SoundItemID.SwordSwipe, _content.Load<SoundEffect>(@"Audio\Interstitials\Sword_Swipe_01"), 0.0f);

            AddSoundSimple(SoundItemID.HUDSelect, _content.Load<SoundEffect>(@"Audio\Menus\hud_select_01"), 0.0f);

            // led bar
            AddSoundSimple(SoundItemID.MenuLEDTick, _content.Load<SoundEffect>(@"Audio\Menus\led_tick_01"), 0.0f);


            // medal appear
            _soundItems.Add(SoundItemID.Medal1, new SoundItem {
                PitchVariance = 0.1f,	
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Menus\medal_appear_01"),
                }
            });

            // good game sounds
            _soundItems.Add(SoundItemID.GoodGame, new SoundItem {
				SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 0.1f,	
                SoundEffects = new List<SoundEffect> {

                    _content.Load<SoundEffect>(@"Audio\Wipeout\wipeout_01_yippee1"),
                    _content.Load<SoundEffect>(@"Audio\Wipeout\wipeout_03_tooeasy"),
                    _content.Load<SoundEffect>(@"Audio\Wipeout\wipeout_04_excellent"),
                    _content.Load<SoundEffect>(@"Audio\Wipeout\wipeout_05_yourock"),
                    _content.Load<SoundEffect>(@"Audio\Wipeout\wipeout_06_wizard")
                }
            });

            // bad game sounds
            _soundItems.Add(SoundItemID.BadGame, new SoundItem {
				SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 0.1f,	
                SoundEffects = new List<SoundEffect> {

                    _content.Load<SoundEffect>(@"Audio\Failure\failure_01_total"),
                    _content.Load<SoundEffect>(@"Audio\Failure\failure_02_abject"),
                    _content.Load<SoundEffect>(@"Audio\Failure\failure_03_loser")
                }
            });

            // prod me more quick!
            _soundItems.Add(SoundItemID.Hurry, new SoundItem {
                PitchVariance = 0.1f,	
                SoundEffects = new List<SoundEffect> {

                    _content.Load<SoundEffect>(@"Audio\Hurry\hurry_01_no_rush"),
                    _content.Load<SoundEffect>(@"Audio\Hurry\hurry_02_hurry_up")
                }
            });

            // threshold appears!
            _soundItems.Add(SoundItemID.ThresholdAppears, new SoundItem {
                SoundEffectPriority = SoundEffectPriority.TimeCritical,
                PitchVariance = 0.5f,	
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\HUD\threshold_show_01")
                }
            });

            // twinkles
            _soundItems.Add(SoundItemID.Magic, new SoundItem {
                SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 0.1f,	
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\Menus\twinkles_01")
                }
            });

            // cold/hot tones, must get played so not a random variety
            _soundItems.Add(SoundItemID.TemperatureHot, new SoundItem { 
                SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 0.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\HUD\temperature_01"),
                }
            });
            // Each temperature tone has one clip and no pitch variance, so a request always uses
            // the same clip at the caller's pitch.
            _soundItems.Add(SoundItemID.TemperatureCold, new SoundItem {
                SoundEffectPriority = SoundEffectPriority.MustBePlayed,
                PitchVariance = 0.0f,
                SoundEffects = new List<SoundEffect> {
                    _content.Load<SoundEffect>(@"Audio\HUD\temperature_02"),
                }
            }); 


        }

        // helper for sounds that dont need more than one variation or specialisation in the Database
        private void AddSoundSimple(SoundItemID soundItemID, SoundEffect soundEffect, float pitchVariance){

            // Entries made here set only the pitch variance and a single clip; every call in this
            // class passes 0, so these sounds play at the caller's pitch.
            _soundItems.Add(soundItemID, new SoundItem {

                PitchVariance = pitchVariance,
                SoundEffects = new List<SoundEffect> {
                    soundEffect
                }
            });
        }

        /// <summary>
        /// Unloading the private ContentManager releases every clip in _soundItems as well as the
        /// debug font and texture, so LoadContentDeferred and LoadContent must run again before any
        /// further PlaySound or Draw.
        /// </summary>
        protected override void UnloadContent(){
            _content.Unload();
            base.UnloadContent();
        }
    }   
}
