/*
 * Turns a BlockDefinition into a physics block that the player sees and that drives scoring. The
 * constructor maps material and style to a Farseer body and fixture. Load then picks the texture,
 * sprite-sheet region, scale, origins, eyes and marker from the style and personality. Each frame,
 * Update runs the base update, re-evaluates the expression on a timer, advances the eyes, the
 * spark trail started by OnHitByBombStrongly and the marker, and collects award figures.
 * SetExpressionState checks prioritised rules, and its threshold rule calls ApplyScore, which pays
 * out at most once per block. Draw relies on the texture, scale and origin list that Load fills.
 */
using System;
using System.Collections.Generic;

using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Interfaces;

using GP.Animations;
using GP.Audio;
using GP.Helpers;
using GP.Localisation;
using GP.Physics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
    /// <summary>
    /// A physics actor whose look and behaviour depend on two independent choices: BlockStyle (body
    /// shape) and BlockPersonality (gerbil, iron gerbil, plank, letter or none).
    /// </summary>
    public class Block : Actor
    {
        #region Fields

        /// <summary>
        /// Chosen in Load from the unscaled measured width of the letter glyph; it selects which
        /// pair of bracket textures Load sizes against and Draw uses.
        /// </summary>
        protected enum LetterWidth { Narrow, Normal, Wide };

        /// <summary>
        /// Draw renders the block texture once per entry, each time with that entry as the origin.
        /// Rectangle gerbil, iron gerbil and none blocks fill it through AddToOriginList from their
        /// config string; every other block adds the single centred _origin.
        /// </summary>
        private List<Vector2> _blockOriginList=new List<Vector2>();

        // for the particle trail effect on increasing/decreasing velocities

        protected float _particleTrailEmitTimer;
        /// <summary>
        /// Seconds left before the next spark; reset to 0.07 after each spark, so sparks appear
        /// about every 0.07 s at normal speed.
        /// </summary>
        protected float _particleTrailEmitTotalDuration;
        /// <summary>
        /// True from a strong bomb hit until the total duration runs out; UpdateParticles does
        /// nothing while false.
        /// </summary>
        protected bool _particleTrailActive;
        /// <summary>
        /// Angle of the hit point, relative to the body's rotation at the time of the hit, so
        /// sparks stay on the same spot of the block as it turns.
        /// </summary>
        protected float _particleTrailSourceAngle;
        /// <summary>
        /// Distance from the block centre to the hit point, in world units; together with the angle
        /// above it places each spark.
        /// </summary>
        protected float _particleTrailSourceDistance;

        // ambient block data

        protected float _blockWidth;
        protected float _blockHeight;
        /// <summary>
        /// Size of one sprite cell on screen: the block size divided by the cell counts in an "NxM"
        /// config string, or the whole block size for other config strings.
        /// </summary>
        private float _blockWidthSingle;
        private float _blockHeightSingle;
        /// <summary>
        /// True only for blocks whose Load passed a background image name; Draw then draws that
        /// image behind the main image in _color.
        /// </summary>
        private bool _blockUsesBackground;
        private string _blockBackgroundImageName;
        /// <summary>
        /// The _color captured when the background was set up, so SetExpressionState can restore it
        /// after the block leaves the threshold area.
        /// </summary>
        private Color _blockBackgroundOriginalColor;
        protected BlockStyle _blockStyle;
        protected BlockPersonality _blockPersonality;

        protected Color _color;
        protected Color _borderColor;

        protected char _letter;
        /// <summary>
        /// Per-axis scale that stretches the glyph to fill the whole block; computed in Load.
        /// </summary>
        protected Vector2 _letterScale;
        protected LetterWidth _letterWidthCategory;
        protected Vector2 _letterOrigin;

        /// <summary>
        /// Uniform scale that makes the bracket texture as tall as the block.
        /// </summary>
        protected Vector2 _bracketScale;
        protected Vector2 _bracketOriginLeft;
        protected Vector2 _bracketOriginRight;

        /// <summary>
        /// Created in Load with a width of 4 and the colour blue.
        /// </summary>
        protected LineBrush _lineBrush;
        /// <summary>
        /// Created only for Gerbil personality blocks; null for every other personality, and each
        /// use below checks for null.
        /// </summary>
        private Eyes _eyes;

        /// <summary>
        /// Base score of 10. Load adds a bonus for multi-cell gerbils and sets iron gerbils to 20,
        /// and ApplyScoreValues multiplies it by the combo counter when the block scores.
        /// </summary>
        protected int _score = 10;
        /// <summary>
        /// Set once the block has been settled for scoring, either with points or without them when
        /// it is too young, so ApplyScore pays out at most once.
        /// </summary>
        protected bool _hasScored;

        // dev
        protected Color _letterColBottom;

        #endregion

        #region Properties

        public float BlockWidth { get { return _blockWidth; } }
        public float BlockHeight { get { return _blockHeight; } }
        public BlockStyle BlockStyle { get { return _blockStyle; } }
        public BlockPersonality BlockPersonality { get { return _blockPersonality; } }

        #endregion

        #region Delegates and events

        /// <summary>
        /// Initialised with an empty delegate, so raising it in ApplyScoreEffects works even with
        /// no subscribers.
        /// </summary>
        public static event EventHandler<BlockScoreEffectEventArgs> OnBlockScoreEffect = delegate { };

        #endregion

        #region Constructor/Dispose

		/// <summary>
		/// Builds the physics body and stores the definition values. Textures are not touched here;
		/// Load must run before the block can be drawn.
		/// </summary>
		public Block(BlockDefinition bDef)
            : base (bDef.tagName,bDef.x,bDef.y, bDef.physicsSimulator, bDef.gameScreen, bDef.screenManager)
        {
            this._supportsDrawing = true;

            this._isFailureBlock = bDef.isFailureBlock;
            this._isIgnoredByThreshold = bDef.isIgnoredByThreshold;

			// A block takes part in expressions and scoring only if it is neither a failure block
			// nor ignored by the threshold.
			this._isGameplayRelevant = (!this._isFailureBlock && !this._isIgnoredByThreshold);
            this._isCullable = bDef.isCullable;

            #region Prepare Block definition

            // material
            float mass;
            // Each material gives a mass, friction and restitution. For example, Rubber is the
            // lightest (0.2) and the only bouncy one (0.4), while Lead is the heaviest (2.8) with
            // no bounce.
            float friction;
            float restitution;
            switch (bDef.blockMaterial)
            {
                case Material.Rubber: mass = 0.2f; friction = 1.0f; restitution = 0.4f; break;
				case Material.Wood: mass = 0.8f; friction = 1.0f; restitution = 0.1f; break;
				case Material.Brick: mass = 0.9f; friction = 1.0f; restitution = 0.0f; break;
				case Material.Stone: mass = 1f; friction = 1.0f; restitution = 0.0f; break;
				case Material.Steel: mass = 1.1f; friction = 1.0f; restitution = 0.0f; break;
				case Material.Lead: mass = 2.8f; friction = 1.0f; restitution = 0.0f; break;
                // Any material outside the six listed stops construction with an exception.
                default: throw new Exception("Material not known");
            }
            // An override replaces the material value only when it is greater than zero. A zero
            // override keeps the material default, so, for example, Rubber's restitution of 0.4
            // cannot be overridden to 0.
            if (bDef.massOverride > 0) { mass = bDef.massOverride; }
            if (bDef.frictionOverride > 0) { friction = bDef.frictionOverride; }
            if (bDef.restitutionOverride > 0) { restitution = bDef.restitutionOverride; }

            // other definitions
            this._blockWidth = bDef.blockWidth;
            this._blockHeight = bDef.blockHeight;
            this._blockStyle = bDef.blockStyle;
            this._color = bDef.color;

            this._letterColBottom = bDef.letterColBottom;
            this._borderColor = bDef.borderColor;
            this._isSilent = bDef.isSilent;
            this._isWithoutMarker = bDef.isWithoutMarker;

            #endregion

            #region Farseer setup

            // create body
			this._body = BodyFactory.CreateBody(_world, ConvertUnits.ToSimUnits(this._position), this);

            // create shape
            this._body.BodyType = BodyType.Dynamic;

            // Density feeds the fixture's mass data. The material mass is then assigned to the
            // body once the fixture exists.
            float density = 1.111f;

            if (bDef.blockStyle == BlockStyle.Rectangle)
            {
                // CreateRectangle takes half-extents, hence the halving. Pixel sizes are converted
                // to simulation units first.
                Vertices rect = PolygonTools.CreateRectangle(ConvertUnits.ToSimUnits(bDef.blockWidth/2), ConvertUnits.ToSimUnits(bDef.blockHeight/2)); 
                this._shape = new PolygonShape(rect, density);
            }
            else
            if (bDef.blockStyle == BlockStyle.Pyramid)
			{
                // The triangle from CreateSimplePyramid is clockwise in y-up terms (apex, left
                // base, right base). ForceCounterClockWise reverses it into the winding Farseer
                // polygons expect.
                Vertices verts = Block.CreateSimplePyramid(ConvertUnits.ToSimUnits(bDef.blockWidth), ConvertUnits.ToSimUnits(bDef.blockHeight));
                verts.ForceCounterClockWise();
                this._shape = new PolygonShape(verts, density);
            }
            else
            if (bDef.blockStyle == BlockStyle.Circle)
            {
                // A circle uses only the width, as its diameter; blockHeight plays no part in the
                // physics shape.
                this._shape = new CircleShape(ConvertUnits.ToSimUnits(bDef.blockWidth / 2), density);
            }
            else
            {
                // Path and any other style are rejected, so past this point the style is
                // Rectangle, Pyramid or Circle.
                throw new Exception("BlockStyle not known");
            }

			this._fixture = this._body.CreateFixture(this._shape);

            this._body.Friction = friction;
            this._body.Restitution = restitution;
            this._body.Mass = mass;

            // Blocks defined as inactive exist in the world but take no part in the simulation
            // until enabled elsewhere.
            this._body.Enabled = !bDef.isCreatedAsInactive;

            #endregion

            #region Block personalities

            this._blockPersonality = bDef.blockPersonality;
            
            if (this._blockPersonality == BlockPersonality.Letter)
            {
                // The definition's letter is nullable; reading Value throws if a Letter block is
                // defined without a letter.
                this._letter = bDef.letter.Value;
            }

            if (this._blockPersonality == BlockPersonality.Gerbil)
            {
                // The constructor has already thrown for any other style, so every Gerbil block
                // reaching this point gets eyes.
                if (this._blockStyle == BlockStyle.Circle ||
                    this._blockStyle == BlockStyle.Pyramid ||
                    this._blockStyle == BlockStyle.Rectangle
                    )
                {
                    this._eyes = new Eyes(this, this._screenManager, this._gameScreen);
                }
            }

            #endregion

            #region Settings for collision group, then events

            // Category and mask are set to the same bits, so under Farseer's bitmask test this
            // block only collides with fixtures whose categories share a bit with its own.
            this._fixture.CollisionCategories = bDef.collisionCategory;
            this._fixture.CollidesWith = bDef.collisionCategory;
            this._fixture.OnCollision += this.OnCollision;
            this._fixture.AfterCollision += this.OnAfterCollision;

            #endregion

            #region Events hooked at global scale

            if (this._blockPersonality == BlockPersonality.Letter)
            {
                // Letter textures are generated at runtime rather than taken from the sprite
                // sheet, so they are rebuilt by re-running Load when the graphics device resets.
                // Dispose unhooks the handler under the same condition.
                this._screenManager.OnGraphicsDeviceReset += this.OnGraphicsDeviceReset;
            }

            #endregion
        }

        /// <summary>
        /// Unhooks the device-reset handler under the same Letter condition the constructor used to
        /// hook it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            
            if (this._blockPersonality == BlockPersonality.Letter)
            {
                this._screenManager.OnGraphicsDeviceReset -= this.OnGraphicsDeviceReset;
            }
        }

        /// <summary>
        /// Returns a triangle centred on the origin, apex up in screen (y-down) terms. For width 2
        /// and height 1 it gives (0,-0.5), (-1,0.5), (1,0.5).
        /// </summary>
        private static Vertices CreateSimplePyramid(float width, float height)
        {
            Vertices verts = new Vertices();

            verts.Add(new Vector2(0.0f, -height * 0.5f));
            verts.Add(new Vector2(-width * 0.5f, height * 0.5f));
            verts.Add(new Vector2(+width * 0.5f, height * 0.5f));
            
            return verts;
        }

        #endregion

        #region Texture setup

        /// <summary>
        /// Passes no texture and no origin override; for a Letter block Load regenerates the
        /// rectangle texture itself.
        /// </summary>
        private void OnGraphicsDeviceReset(object sender, EventArgs e)
        {
            if (this._blockPersonality == BlockPersonality.Letter)
            {
                this.Load(null, null);
            }
        }

		/// <summary>
		/// Sets up everything drawing needs. The order matters: the config string must exist before
		/// SetBlockWidthHeightSingle parses it, and the texture and scale must be final before the
		/// eyes load.
		/// </summary>
		public override void Load(Texture2D texture, Vector2? useThisNonCenterOrigin)
        {
            this._usesSpriteSheet = true;

            base.Load(texture, useThisNonCenterOrigin);
            
            Color blue = Color.Blue;
            this._lineBrush = new LineBrush(4, blue);
            this._lineBrush.Load(GerbilPhysicsGame.GraphicsDevice);

            // Only these three personalities animate. Letter and Plank get a null controller, and
            // Update and Draw check for null before using it.
            if (this._blockPersonality == BlockPersonality.Gerbil || this._blockPersonality == BlockPersonality.None || this._blockPersonality == BlockPersonality.IronGerbil)
            {
                this._animationController = new AnimationController(this._screenManager.AnimationRepository);
            }
            else
            {
                this._animationController = null;
            }

            // the texture setup

			if (this._blockStyle == BlockStyle.Rectangle)
			{
                if (this._blockPersonality == BlockPersonality.Letter)
                {

					#region

					// Texture.

					this._texture = DrawingHelper.CreateRectangleTexture(GerbilPhysicsGame.GraphicsDevice, (int)this._blockWidth, (int)this._blockHeight, 2, 0, 0, this._color, this._borderColor, this._letterColBottom);
					// The generated texture is exactly block-sized, so the origin is its centre
					// and no scaling is needed.
					this._origin = new Vector2(this._blockWidth / 2f, this._blockHeight / 2f);
					this._scale = Vector2.One;

					// Letter.

					Vector2 letterMeasuredSize = this._screenManager.SpriteFonts.MenuSpriteFontLargeWhite.MeasureString(this._letter.ToString());
					Vector2 letterOriginalSize = letterMeasuredSize;
					// Stretches the glyph to the block on each axis. For example, an 80x80 block
					// and a glyph measured at 40x64 give a scale of (2, 1.25).
					float letterScaleX = (float)(this._blockWidth) / letterOriginalSize.X;
					float letterScaleY = (float)(this._blockHeight) / letterOriginalSize.Y;
					this._letterScale = new Vector2(letterScaleX, letterScaleY);
					this._letterOrigin = new Vector2(letterOriginalSize.X/2, letterOriginalSize.Y/2);

                    // Thresholds apply to the unscaled font measurement: up to 28 counts as
                    // narrow, above 60 as wide, and anything between as normal.
                    if (letterMeasuredSize.X <= 28)
                    {
						this._letterWidthCategory = LetterWidth.Narrow;
                    }
                    else if (letterMeasuredSize.X > 60)
                    {
						this._letterWidthCategory = LetterWidth.Wide; 
                    }
                    else
                    {
						this._letterWidthCategory = LetterWidth.Normal;
                    }

					// Brackets.

					float textureBracketHeight;
					if (this._letterWidthCategory == LetterWidth.Narrow) { textureBracketHeight = _screenManager.LetterBracketLeftNarrow.Height; }
					else if (this._letterWidthCategory == LetterWidth.Wide) { textureBracketHeight = _screenManager.LetterBracketLeftWide.Height; }
					else { textureBracketHeight = _screenManager.LetterBracketLeft.Height; }

					// Scales the chosen bracket texture to the block height. For example, an
					// 80-pixel block and a 160-pixel bracket give 0.5 on both axes.
					float bracketScaleAndOrigin = (this._scale.Y * this._blockHeight) / textureBracketHeight;
					this._bracketScale = new Vector2(bracketScaleAndOrigin, bracketScaleAndOrigin);
					// The origin is in texture pixels, so the block's half size is divided by the
					// scale. With origin (40,40) and scale 0.5 this gives (80,80), which puts
					// texture pixel (0,0) on the block's top-left corner.
					this._bracketOriginLeft = (1/bracketScaleAndOrigin) * this._origin;

					float textureBracketRightWidth;
					if (this._letterWidthCategory == LetterWidth.Narrow) { textureBracketRightWidth = _screenManager.LetterBracketRightNarrow.Width; }
					else if (this._letterWidthCategory == LetterWidth.Wide) { textureBracketRightWidth = _screenManager.LetterBracketRightWide.Width; }
					else { textureBracketRightWidth = _screenManager.LetterBracketRight.Width; }

					// Puts the right bracket's right edge on the block's right edge. With left
					// origin X 80, width 40 and scale 0.5, the origin X is -40, so pixel 40 lands
					// at position + (40 - (-40)) * 0.5 = +40.
					this._bracketOriginRight = new Vector2(-this._bracketOriginLeft.X + textureBracketRightWidth, this._bracketOriginLeft.Y);

					#endregion

				}
                else if (this._blockPersonality == BlockPersonality.Gerbil)
                {
                    #region

                    this._expressionState = ExprState.Idle;
                    this._imageColorString = "Teal";
                    this._imageExpressionString = this._expressionState.ToTextureString();
                    // Besides the config string, this may raise _score by the multi-cell bonus.
                    this._imageConfigString = this.GetImageConfigStringAndScoreGerbil(BlockStyle.Rectangle, this._blockWidth, this._blockHeight, ref this._score);

                    // Must follow the config string assignment, because it parses that string into
                    // cell sizes.
                    this.SetBlockWidthHeightSingle();
                    this.SetTextureRectangleScale(true, "Gerbil_Background_Norm");

                    #endregion
                }
                else if (this._blockPersonality == BlockPersonality.IronGerbil)
                {
                    #region

                    this._expressionState = ExprState.Idle;
                    this._imageColorString = "Iron";
                    this._imageExpressionString = this._expressionState.ToTextureString();
                    this._imageConfigString = this.GetImageConfigStringAndScoreGerbil(BlockStyle.Rectangle, this._blockWidth, this._blockHeight, ref this._score);

                    this.SetBlockWidthHeightSingle();
                    this.SetTextureRectangleScale(false, null);

                    #endregion
                }
                else if (this._blockPersonality == BlockPersonality.Plank)
                {
                    #region

                    this._imageColorString = string.Empty;
                    this._imageExpressionString = string.Empty;
                    // Planks get a bar image name from their proportions and no score change.
                    this._imageConfigString = this.GetImageConfigStringPlank(BlockStyle.Rectangle, this._blockWidth, this._blockHeight);
                    
                    this.SetBlockWidthHeightSingle();
                    this.SetTextureRectangleScale(false, null);

                    #endregion
                }
                else if (this._blockPersonality == BlockPersonality.None)
                {
                    #region

                    this._expressionState = ExprState.Idle;
                    this._imageColorString = "Red";
                    this._imageExpressionString = this._expressionState.ToTextureString();
                    this._imageConfigString = this.GetImageConfigStringAndScoreGerbil(BlockStyle.Rectangle, this._blockWidth, this._blockHeight, ref this._score);
                    
                    this.SetBlockWidthHeightSingle();
                    this.SetTextureRectangleScale(true, "Gerbil_Background_Norm");

                    #endregion
                }

			}
            else if (this._blockStyle == BlockStyle.Pyramid)
            {
                // Only Gerbil and None pyramids are configured here. Other personalities set
                // nothing in this branch.
                if (this._blockPersonality == BlockPersonality.Gerbil)
                {
                    this._expressionState = ExprState.Idle;
                    this._imageColorString = "Teal";
                    this._imageExpressionString = this._expressionState.ToTextureString();
                    this._imageConfigString = this.GetImageConfigStringAndScoreGerbil(BlockStyle.Pyramid, this._blockWidth, this._blockHeight, ref this._score);

                    this.SetBlockWidthHeightSingle();
                    this.SetTextureRectangleScale(true, "Gerbil_Background_Pyramid");
                }
                else if (this._blockPersonality == BlockPersonality.None)
                {
                    this._expressionState = ExprState.Idle;
                    this._imageColorString = "Red";
                    this._imageExpressionString = this._expressionState.ToTextureString();
                    this._imageConfigString = this.GetImageConfigStringAndScoreGerbil(BlockStyle.Pyramid, this._blockWidth, this._blockHeight, ref this._score);

                    this.SetBlockWidthHeightSingle();
                    this.SetTextureRectangleScale(true, "Gerbil_Background_Pyramid");
                }
            }
            else if (this._blockStyle == BlockStyle.Circle)
            {
                // Only Gerbil, IronGerbil and Plank circles are configured here; other
                // personalities set nothing in this branch.
                if (this._blockPersonality == BlockPersonality.Gerbil)
                {
                    this._expressionState = ExprState.Idle;
                    this._imageColorString = "Teal";
                    this._imageExpressionString = this._expressionState.ToTextureString();
                    this._imageConfigString = this.GetImageConfigStringAndScoreGerbil(BlockStyle.Circle, this._blockWidth, this._blockHeight, ref this._score);

                    this.SetBlockWidthHeightSingle();
                    this.SetTextureRectangleScale(true, "Gerbil_Background_Circle");
                }
                else if (this._blockPersonality == BlockPersonality.IronGerbil)
                {
                    this._expressionState = ExprState.Idle;
                    this._imageColorString = "Iron";
                    this._imageExpressionString = this._expressionState.ToTextureString();
                    this._imageConfigString = this.GetImageConfigStringAndScoreGerbil(BlockStyle.Circle, this._blockWidth, this._blockHeight, ref this._score);

                    this.SetBlockWidthHeightSingle();
                    this.SetTextureRectangleScale(false, null);
                }
                else if (this._blockPersonality == BlockPersonality.Plank)
                {
                    this._imageColorString = string.Empty;
                    this._imageExpressionString = string.Empty;
                    this._imageConfigString = this.GetImageConfigStringPlank(BlockStyle.Circle, this._blockWidth, this._blockHeight);

                    this.SetBlockWidthHeightSingle();
                    this.SetTextureRectangleScale(false, null);
                }
            }
            else
            {
                // Unreachable for blocks built by the constructor, which already rejects other
                // styles.
                throw new Exception("BlockStyle not known");
            }

            #region

            if (this._blockStyle == BlockStyle.Rectangle)
            {
                // Multi-cell sprites draw the same cell once per origin that AddToOriginList
                // derives from the config string and the source rectangle.
                if (this._blockPersonality == BlockPersonality.Gerbil || this._blockPersonality == BlockPersonality.IronGerbil || this._blockPersonality == BlockPersonality.None)
                {
                    Rectangle rectTemp = this._rectangle.Value;
                    AddToOriginList(this._blockOriginList, this._imageConfigString, rectTemp, Vector2.Zero);
                }
                else
                {
                    this._blockOriginList.Add(this._origin);
                }
            }
            else
            {
                this._blockOriginList.Add(this._origin);
            }

            #endregion

            #region if (!this._isWithoutMarker)

            // Only gerbils and iron gerbils get a marker. It starts fully faded but visible, and
            // Update drives its position, rotation and visibility from the MarkerController every
            // frame.
            if (!this._isWithoutMarker)
            {
                if (this._blockPersonality == BlockPersonality.Gerbil || this._blockPersonality == BlockPersonality.IronGerbil)
                {
                    // Marker.

                    this._markerSprite = new Sprite("marker", ExprState.None, this._position.X, this._position.Y, 0.47f, this._gameScreen, this._screenManager);
                    this._markerSprite.Load(this._screenManager.MarkerTexture, null, AppearanceType.SimpleFade, 0.6f);
                    
                    this._markerSprite.SetFade(0f);
                    this._markerSprite.IsVisible = true;

                    this._markerController = new MarkerController(
                        Dashboard.RectTrigger,
                        Dashboard.RectDisplay);
                }
            }

            #endregion

            #region special case

            // Overrides whatever the config step added. For example, a "3x1" iron gerbil first
            // reaches 10 + 20 = 30 and is then reset to 20.
            if (this._blockPersonality == BlockPersonality.IronGerbil)
            {
                this._score = 20;
            }

            if (this._eyes != null)
            {
                // Eyes load last so they get the final texture, scale and config string.
                this._eyes.Load(this._texture, this._scale, this._imageConfigString);
            }

            #endregion
        }

        #region Texture loading region methods

        /// <summary>
        /// Only single-digit counts are read (characters 0 and 2). For example, "3x1" on a 150x50
        /// block gives 50x50 cells, while names such as "Circle" or "BarLong" keep the whole block
        /// size.
        /// </summary>
        private void SetBlockWidthHeightSingle()
        {
            if(this._imageConfigString.Substring(1,1)=="x" ){

                float _widthNoOfBlocks = Convert.ToInt32(this._imageConfigString.Substring(0, 1));
                float _heightNoOfBlocks = Convert.ToInt32(this._imageConfigString.Substring(2, 1));
                this._blockWidthSingle = this._blockWidth/_widthNoOfBlocks;
                this._blockHeightSingle = this._blockHeight/_heightNoOfBlocks;
             }
            else{       //we're looking at a special texture specific to the size of the Gerbil
                this._blockWidthSingle = this._blockWidth;
                this._blockHeightSingle = this._blockHeight;
            }
        }

		/// <summary>
		/// Points the block at the global sprite sheet and scales one sprite cell to one block
		/// cell. For example, a 64x64 region and 50x50 cells give a scale of 0.78125.
		/// </summary>
		private void SetTextureRectangleScale(bool hasBackground, string backgroundTextureName)
		{
			this._texture = this._screenManager.SpriteSheetGlobal.Texture;
			this._rectangle = this._screenManager.SpriteSheetGlobal.SourceRectangle(this._imageNameMain);

			Rectangle rectTemp = this._rectangle.Value;

			float scaleX = _blockWidthSingle / rectTemp.Width;
			float scaleY = _blockHeightSingle / rectTemp.Height;

			this._scale = new Vector2(scaleX, scaleY);
			this._origin = new Vector2(rectTemp.Width / 2f, rectTemp.Height / 2f);

            //appearance for containing blocks
            if (hasBackground)
            {
                this._blockUsesBackground = true;
                this._blockBackgroundImageName = backgroundTextureName;
                // Remembers the current colour so leaving the threshold area can restore it.
                this._blockBackgroundOriginalColor = this._color;
            }
            else
            {
                this._blockUsesBackground = false;
                this._blockBackgroundImageName = null;
                this._blockBackgroundOriginalColor = Color.LightBlue;   //not used in this situation
            }
		}

        /// <summary>
        /// Picks a bar image from the truncated aspect ratio: 16 or more is long, 8 to 15 is short,
        /// anything less is wide. For example, 20x400 gives 20, so "BarLongV".
        /// </summary>
        private string GetImageConfigStringPlank(BlockStyle blockStyle, float width, float height)
        {
            int switchNumber = 0;   //default

            switch (blockStyle)
            {
                case BlockStyle.Rectangle:

                    switchNumber = (int)(height / width);
                    // A block counts as vertical only when it is at least twice as tall as wide;
                    // squarer shapes fall through to the horizontal names.
                    if (switchNumber > 1)
                    {
                        if (switchNumber >= 16) { return "BarLongV"; }
                        else if (switchNumber >= 8) { return "BarShortV"; }
                        else { return "BarWideV"; }
                    }
                    else
                    {
                        switchNumber = (int)(width / height);
                        if (switchNumber >= 16) { return "BarLong"; }
                        else if (switchNumber >= 8) { return "BarShort"; }
                        else { return "BarWide"; }
                    }

                case BlockStyle.Circle:
                    return "BarSphere";

                default:
                    return "BarWide";
            }
        }

		/// <summary>
		/// Returns an "NxM" cell layout for rectangles (N and M each from 1 to 3) or a fixed name
		/// for the other styles. It adds 10 points to score for each cell beyond the first.
		/// </summary>
		private string GetImageConfigStringAndScoreGerbil(BlockStyle blockStyle, float width, float height, ref int score)
        {
            // Degenerate sizes return "1x1" straight away and leave score unchanged.
            if (width<=1 || height <=1)
            {
                return "1x1";
            }

			int switchNumber=0; //default
			string returnString;

            switch (blockStyle)
            {
                case BlockStyle.Rectangle:

                    switchNumber = (int)(height / width);
                    if (switchNumber > 1)
                    {
                        // The cell count is capped at 3. For example, 50x400 gives a ratio of 8,
                        // which becomes "1x3".
                        if (switchNumber > 3) { switchNumber = 3; }
                        if (switchNumber <= 0) { switchNumber = 1; }
                        returnString = "1x" + switchNumber.ToString();
                    }
                    else
                    {
                        switchNumber = (int)(width / height);
                        if (switchNumber > 3) { switchNumber = 3; }
                        // Catches near-square tall blocks. For example, 50x60 gives height/width 1
                        // (not above 1) and width/height 0, which is raised to 1, so "1x1".
                        if (switchNumber <= 0) { switchNumber = 1; }
                        returnString = switchNumber.ToString() + "x1";
                    }
                    break;

                case BlockStyle.Circle:
                    returnString = "Circle";
                    break;

                case BlockStyle.Pyramid:
                    returnString = "Pyramid";
                    break;

                case BlockStyle.Path:
                    returnString = "Path";
                    break;

                default:
                    returnString = "1x1";
                    break;
            }

            // Only rectangles can set switchNumber above 1. For example, 50x150 gives "1x3", and
            // the score rises from 10 to 30.
            if (switchNumber > 1)
            {
                score += (switchNumber - 1) * 10;
            }

            return returnString;
        }

        #endregion

        #endregion

        #region Strong hit event handling and particle machinery

        /// <summary>
        /// Starts or restarts the spark trail. It stores the hit point in block-local polar form
        /// (angle relative to the current rotation, plus distance) for UpdateParticles to rebuild
        /// each frame.
        /// </summary>
        public override void OnHitByBombStrongly(Vector2 contactPointWorld)
        {
            this._particleTrailEmitTimer = 0.07f;
            this._particleTrailEmitTotalDuration = 1.5f;
            this._particleTrailActive = true;

            float rotationWrapped = this._rotation.WrapAngle();
            Vector2 source = this._position;

            float distance = Vector2.Distance(source, contactPointWorld);

            Vector2 directionVectorAddWorld = Vector2.Subtract(contactPointWorld, source);
            directionVectorAddWorld.Normalize();

            float actorAngle = 0;

            // A hit exactly at the centre gives a zero vector, and normalising it yields NaN. The
            // angle then falls back to 0, and with distance 0 the sparks appear at the centre.
            if (float.IsNaN(directionVectorAddWorld.X) || float.IsNaN(directionVectorAddWorld.Y))
            {
                actorAngle = 0f;
            }
            else
            {
                actorAngle = directionVectorAddWorld.ToRadians();
                actorAngle -= rotationWrapped;
                actorAngle = actorAngle.WrapAngle();
            }

            this._particleTrailSourceAngle = actorAngle;
            this._particleTrailSourceDistance = distance;
        }

        /// <summary>
        /// Converts a world point to HUD space and draws a 4x4 highlight whose bottom-right corner
        /// sits at that point.
        /// </summary>
        private void DebugDropMarker(Vector2 pointWorld)
        {
            Vector2 pointHUD = this.ToHUDPositionFromWorld(pointWorld);

            int s = 4;

            Rectangle effectRect = new Rectangle((int)pointHUD.X - s, (int)pointHUD.Y - s, s, s);
            this._screenManager.EffectsManager.CreateHighlightEffect(effectRect);
        }

        #endregion

        #region Update and related

        /// <summary>
        /// Order per frame: base physics and state first, then expression, eyes, particles, marker,
        /// and finally the award figures that read the updated body.
        /// </summary>
        public override void Update(float elapsedTime)
        {
            #region Base actor update

            base.Update(elapsedTime);

            #endregion

            #region Update expression state

            this._expressionSetTimer -= elapsedTime;
            // The expression is re-evaluated at most once per DelayBetweenExpressionSets, not
            // every frame. A dirty animation image forces the image to be applied again.
            if (this._expressionSetTimer < 0)
            {
                this._expressionSetTimer = Dashboard.DelayBetweenExpressionSets;

                if (this._isGameplayRelevant)
                {
                    if (this._animationController != null)
                    {
                        this.SetExpressionState(this._animationController.IsImageDirty);
                    }
                }
            }

            #endregion

            #region Update eyes

            if (this._eyes != null)
            {
                this._eyes.Update(elapsedTime);
            }

            #endregion

            #region Update particles

            this.UpdateParticles(elapsedTime);

            #endregion

            #region Update marker

            if (this._markerSprite != null)
            {
                this._markerController.UpdateTrackingPosition(this.PositionHUD);

                this._markerSprite.SetPosition(this._markerController.MarkerPosition);
                this._markerSprite.SetRotation(this._markerController.MarkerRotation);
                this._markerSprite.IsVisible = this._markerController.MarkerIsVisible;

                this._markerSprite.Update(elapsedTime);
            }

            #endregion

            #region Update calculations for awardsand save to AwardRepository

            this.UpdateAwardMeasureCalculations(elapsedTime);
            this.UpdateAwardMeasuresInAwardRepository();

            #endregion
        }

        /// <summary>
        /// Only Gerbil blocks emit sparks. Speed changes how fast both the spark timer and the
        /// remaining duration run down.
        /// </summary>
        private void UpdateParticles(float elapsedTime)
        {
            if (this._blockPersonality != BlockPersonality.Gerbil) { return; }
            if (this._particleTrailActive)
            {
                #region

                #region  Adjustmnet of emit duration and rate depending on velocity

                float velocity = ConvertUnits.ToWorldUnits(this._body.LinearVelocity.Length());
                
                float deltaTimerActor = elapsedTime;
                float deltaTimerTotalDuration = elapsedTime;

                // Below 1: sparks come at half rate while the trail expires three times faster.
                // From 1 to 100: 0.8 and 1.2. From 100 up to 1000 no branch changes anything.
                // Above 1000: sparks speed up by 1.5 and the trail stops expiring. For example, at
                // speed 50 with dt 0.1, the timer drops 0.08 and the duration 0.12.
                if (velocity < 1)
                {
                    deltaTimerActor = deltaTimerActor * 0.5f;
                    deltaTimerTotalDuration = deltaTimerTotalDuration * 3.0f;
                }
                else if (velocity < 100)
                {
                    deltaTimerActor = deltaTimerActor * 0.8f;
                    deltaTimerTotalDuration = deltaTimerTotalDuration * 1.2f;
                }
                else if (velocity < 200)
                {
                    //leave as is
                }
                else if (velocity > 1000)
                {
                    deltaTimerActor = deltaTimerActor * 1.5f;
                    deltaTimerTotalDuration = deltaTimerTotalDuration * 0.0f;
                }

                this._particleTrailEmitTimer -= deltaTimerActor;
                this._particleTrailEmitTotalDuration -= deltaTimerTotalDuration;

                #endregion

                if (this._particleTrailEmitTimer < 0)
                {
                    // Turns the stored local angle by the current rotation, so the spark follows
                    // the hit spot as the block spins.
                    Vector2 pcOffset = (this._rotation + this._particleTrailSourceAngle).ToVector2() * this._particleTrailSourceDistance;
                    Vector2 pcPos = this.Position + pcOffset;

                    this._screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.GerbilSparks_01, pcPos);

                    this._particleTrailEmitTimer = 0.07f;
                }

                // Restores the start values and stops the trail; the next strong hit sets them
                // again.
                if (this._particleTrailEmitTotalDuration < 0)
                {
                    this._particleTrailEmitTimer = 0.07f;
                    this._particleTrailEmitTotalDuration = 1.5f;
                    this._particleTrailActive = false;
                }

                #endregion
            }
        }

        #region Award measure collection and storage

        /// <summary>
        /// The repository keeps only the highest value seen, so writing every frame just raises
        /// records. Revolutions are truncated and then made positive, so -2.7 counts as 2.
        /// </summary>
        private void UpdateAwardMeasuresInAwardRepository()
        {
            if (!IsRelevantForAwardMeasures())
            {
                return;
            }

            this._screenManager.AwardRepository.SetKeyFigureCountKeepMaximum(KeyFigureID.FlyingMaxSpeedForSingleGerbilCount, (int)this._flyingMaximumSpeed);
            this._screenManager.AwardRepository.SetKeyFigureTimerKeepMaximum(KeyFigureID.FlyingMaxTimeForSingleGerbilTimer, this._flyingMaximumTime);

            int revolutionsInt = Math.Abs((int)this._body.Revolutions);
            this._screenManager.AwardRepository.SetKeyFigureCountKeepMaximum(KeyFigureID.RotationsMaxForSingleGerbilCount, revolutionsInt);
        }

        /// <summary>
        /// Flying time resets only when the body sleeps. While awake it grows whenever the speed in
        /// world units is above 1, and the per-block maximum time and speed are updated from it.
        /// </summary>
        private void UpdateAwardMeasureCalculations(float elapsedTime)
        {
            if (!IsRelevantForAwardMeasures())
            {
                return;
            }

            if (!this._body.Awake)
            {
                this._flyingTime = 0;
                return;
            }

            float velocity = ConvertUnits.ToWorldUnits(this._body.LinearVelocity.Length());

            if (velocity > 1)
            {
                this._flyingTime += elapsedTime;

                if (this._flyingTime > this._flyingMaximumTime)
                {
                    this._flyingMaximumTime = this._flyingTime;
                }

                if (velocity > this._flyingMaximumSpeed)
                {
                    this._flyingMaximumSpeed = velocity;
                }
            }
        }

        /// <summary>
        /// Awards track only Gerbil blocks that have a physics body and are gameplay relevant,
        /// while a level is actively playing, unpaused and with its world enabled.
        /// </summary>
        private bool IsRelevantForAwardMeasures()
        {
            if (!this._supportsFarseerPhysics) { return false; }
            if (this._body == null) { return false; }
            if (!this.IsGameplayRelevant) { return false; }
            if (this._blockPersonality != BlockPersonality.Gerbil) { return false; }

            if (this._gameplayScreen == null)
            {
                return false;
            }
            else
            {
                if (this._screenManager.IsGamePaused) { return false; }

                if (!this._gameplayScreen.World.Enabled) { return false; }

                if (this._gameplayScreen.LevelStatus != LevelStatus.Playing) { return false; }
            }

            return true;
        }

        #endregion

        #region Set expression state

        /// <summary>
        /// Applies the first matching rule in priority order, then returns: bomb fear, level
        /// passed, threshold, flying, hit direction, random idle, and finally falling back to Idle.
        /// With forceImageRecalc set, the image and eyes are applied again even if the state is
        /// unchanged.
        /// </summary>
        protected void SetExpressionState(bool forceImageRecalc)
        {
            // The image is cleaned before any early return, so even non-relevant blocks clear it.
            this._animationController.CleanImage();

            if (!this._isGameplayRelevant) { return; }

            // blocks that do not allow animations

            if (
                this._blockPersonality != BlockPersonality.Gerbil &&
                this._blockPersonality != BlockPersonality.IronGerbil &&
                this._blockPersonality != BlockPersonality.None)
            {
                return;
            }

            // gerbil expressions

            //fear of the bomb

			if (this._blockPersonality == BlockPersonality.Gerbil)
			{
				// A block fears a burning bomb when its centre is within a square reaching 140
				// units from the bomb on each axis. Corners of that square reach about 198 units
				// away.
				foreach (Bomb bomb in this._gameScreen.BombsBurning)
				{
					float acceptRadius = 140;

					Vector2 minD = Vector2.Subtract(bomb.Position, new Vector2(acceptRadius, acceptRadius));
					Vector2 maxD = Vector2.Add(bomb.Position, new Vector2(acceptRadius, acceptRadius));
					AABB aabb = new AABB(minD, maxD);

					Vector2 currentBlockPosition = this.Position;
                    if (aabb.Contains(ref currentBlockPosition))
					{
						// The state and sound change only on entering fear, unless forced. Being
						// inside any bomb's square returns early, so no lower rule runs.
						if ((this._expressionState != ExprState.FearOfBombOne && this._expressionState != ExprState.FearOfBombTwo) || forceImageRecalc)
						{
                            if (this._expressionState != ExprState.FearOfBombOne && this._expressionState != ExprState.FearOfBombTwo)
                            {
                                // Circle gerbils pick the first fear expression 20% of the time;
                                // every other case uses the second.
                                if (this.BlockStyle == BlockStyle.Circle && (RandomHelper.NextFloat() < 0.2f))
                                {
                                    this._expressionState = ExprState.FearOfBombOne;
                                }
                                else
                                {
                                    this._expressionState = ExprState.FearOfBombTwo;
                                }
                            }

							this.SetExpressionDefaultImage();
							this.SetExpressionEyes(EyeState.Centered, EyeStateTracking.Nothing, Vector2.Zero);

							this._screenManager.AudioManager.PlaySound(SoundItemID.BlockFear, 1.0f, 0.0f, this.PositionPanForAudio);
						}

						return;
					}
				}
			}

            //level is passed

            if (this._gameScreen is GameplayScreen && ((GameplayScreen)this._gameScreen).LevelStatus == LevelStatus.Passed)
            {

                // Once the level has passed, every relevant block shows the happy state and no
                // later rule runs.
                if ((this._expressionState != ExprState.HappyDueToLevelComplete) || forceImageRecalc)
                {
                    this._expressionState = ExprState.HappyDueToLevelComplete;
                    this.SetExpressionDefaultImage();
                    this.SetExpressionEyes(EyeState.Centered, EyeStateTracking.Nothing, Vector2.Zero);
                }

                return;
            }

            // threshold behaviour

            if (this._gameScreen is GameplayScreen)
            {
                Vector2 currentBlockPosition = this.Position;
                GameplayScreen _gameplayScreen = (GameplayScreen)this._gameScreen;
                // Inside the success area, the block turns happy and tints its background. It
                // calls ApplyScore on every evaluation, which pays out only once.
                if (_gameplayScreen.Threshold.AabbSuccessWorldUnits.Contains(ref currentBlockPosition))
                {
                    if ((this._expressionState != ExprState.HappyDueToBelowThreshold) || forceImageRecalc)
                    {
                        this._expressionState = ExprState.HappyDueToBelowThreshold;
                        this.SetExpressionDefaultImage();
                        this.SetExpressionEyes(EyeState.Centered, EyeStateTracking.Nothing, Vector2.Zero);

                        if (this._blockUsesBackground)
                        {
                            this._color = Dashboard.ColorBlockComplete;
                        }
                    }

                    this.ApplyScore(true);

                    return;
                }
                else
                {
                    // Outside the area, the background colour returns to the one saved in
                    // SetTextureRectangleScale.
                    if (this._blockUsesBackground)
                    {
                        this._color = this._blockBackgroundOriginalColor;
                    }
                }
            }

			if (this._blockPersonality == BlockPersonality.Gerbil)
			{
				#region if (this._body.LinearVelocity.Length() > 2)

				// Speed here is in simulation units, unlike the award code, which converts to
				// world units. Above 18 flips, above 5 rolls, above 2 flies.
				if (this._body.LinearVelocity.Length() > 2)
				{
					// The flying type is chosen only when entering flight, so a gerbil that starts
					// at speed 3 keeps Flying even if it later exceeds 18, unless forced.
					if ((this._expressionState != ExprState.Flying && this._expressionState != ExprState.FlyingFlip && this._expressionState != ExprState.FlyingRoll) || forceImageRecalc)
					{
						if (this._body.LinearVelocity.Length() > 18)
						{
							this._expressionState = ExprState.FlyingFlip;
						}
						else if (this._body.LinearVelocity.Length() > 5)
						{
							this._expressionState = ExprState.FlyingRoll;
						}
						else
						{
							this._expressionState = ExprState.Flying;
						}

                        this.SetExpressionDefaultImage();
                        this.SetExpressionEyes(EyeState.Centered, EyeStateTracking.Nothing, Vector2.Zero);

						this._screenManager.AudioManager.PlaySound(SoundItemID.BlockFly, 1.0f, 0.0f, this.PositionPanForAudio);
					}

					return;
				}

				#endregion

				#region if block was propelled from one direction to another (if didn't fly)

				// A pending collision direction is used only when the block is not already showing
				// a hit state, or when forced. Otherwise it stays pending for a later evaluation.
				if ((this._expressionState != ExprState.HitDown && this._expressionState != ExprState.HitLeft && this._expressionState != ExprState.HitRight && this._expressionState != ExprState.HitUp) || forceImageRecalc)
				{
					if (this._collisionDirectionTrigger != CollisionDirection.None)
					{
						switch (this._collisionDirectionTrigger)
						{
							case CollisionDirection.Down: this._expressionState = ExprState.HitDown; break;
							case CollisionDirection.Left: this._expressionState = ExprState.HitLeft; break;
							case CollisionDirection.Right: this._expressionState = ExprState.HitRight; break;
							case CollisionDirection.Up: this._expressionState = ExprState.HitUp; break;
						}

						this.SetExpressionDefaultImage();
                        this.SetExpressionEyes(EyeState.Centered, EyeStateTracking.Nothing, Vector2.Zero);

						// Consumed here so one collision triggers one hit expression.
						this._collisionDirectionTrigger = CollisionDirection.None;

						return;
					}
				}

				#endregion
			}

			#region if no condition was met, give random gerbil behaviors

			// An idle gerbil with no running animation has a 0.05% chance per evaluation to start
			// a giggle or a sneeze, with equal odds.
			if ((this._expressionState != ExprState.IdleGiggle && this._expressionState != ExprState.IdleSneeze) || forceImageRecalc)
			{
				if (
					this._expressionState == ExprState.Idle &&
					this._animationController.IsActive == false &&
					RandomHelper.NextFloat() > 0.9995f)
				{
					// start idle giggle

					if (RandomHelper.NextBool())
					{
						this._expressionState = ExprState.IdleGiggle;

                        this._screenManager.AudioManager.PlaySound(SoundItemID.BlockGiggle, 1.0f, 0.0f, this.PositionPanForAudio);
					}
					else
					{
						this._expressionState = ExprState.IdleSneeze;

                        this._screenManager.AudioManager.PlaySound(SoundItemID.BlockSneeze, 1.0f, 0.0f, this.PositionPanForAudio);
					}

                    this.SetExpressionDefaultImage();
                    this.SetExpressionEyes(EyeState.Centered, EyeStateTracking.Nothing, Vector2.Zero);

					return;
				}
			}

			#endregion

            //----------------------------fallback at some point, or by point

            if ((this._expressionState != ExprState.Idle &&
                 this._expressionState != ExprState.IdleGiggle &&
                 this._expressionState != ExprState.IdleSneeze &&

                 (
                     this._expressionState != ExprState.HitDown &&
                     this._expressionState != ExprState.HitLeft &&
                     this._expressionState != ExprState.HitRight &&
                     this._expressionState != ExprState.HitUp ||

                     this._animationController.IsActive == false
                 )

                ) || forceImageRecalc)
            {
                // Reached only when no earlier rule returned. Hit states stay until their
                // animation ends, while giggle and sneeze stay until a forced recalculation; any
                // other state drops back to Idle straight away. Idle turns the eyes back to
                // tracking the default target.
                this._expressionState = ExprState.Idle;
                this.SetExpressionDefaultImage();
                this.SetExpressionEyes(EyeState.Tracking, EyeStateTracking.Cursor, Dashboard.DefaultEyeLookAtTargetWorldCoords);
            }
        }

        /// <summary>
        /// Scores once per block, and only in a gameplay screen. A block that calls it within its
        /// first second of life is marked as scored with no points, and so can never score later.
        /// </summary>
        public void ApplyScore(bool showEffectsAlso)
        {
            if (this._gameplayScreen == null) { return; }

            if (!this._hasScored)
            {
                if (this._lifeDuration < 1.0f)
                {
                    this._hasScored = true;
                    return;
                }

                // While the level is not initialised, nothing happens and _hasScored stays false,
                // so a later call can still score.
                if (this._gameplayScreen.LevelStatus != LevelStatus.NotInitialised)
                {
                    this.ApplyScoreValues();
                    if (showEffectsAlso == true)
                    {
                        this.ApplyScoreEffects();
                    }
                }
            }
        }

        private void ApplyScoreValues()
        {
            // Multiplies by the current combo. For example, a score of 10 with combo 2 becomes 30.
            // _score itself changes, so the effects show the multiplied value.
            this._score += this._score * this._screenManager.LevelRepository.ComboCounter;

            this._screenManager.LevelRepository.SetScoreDelta(this._score);
            
            // The combo increments after this block's points are taken, so the next block scores
            // with a bigger multiplier.
            this._screenManager.LevelRepository.SetComboCounterDelta(1);

            this._hasScored = true;
        }

        /// <summary>
        /// Picks the sound, particle and combo strength from the combo counter, which
        /// ApplyScoreValues has already raised. The first block to score (combo 0 raised to 1)
        /// therefore gets the low effects.
        /// </summary>
        private void ApplyScoreEffects()
        {
            Vector2 effectTextPosition = this.Position;
            // The score text sits 25 units left of the block; the combo text uses a position 25
            // units to the right.
            effectTextPosition.X -= 25;
            this._screenManager.EffectsManager.CreateTextEffect_FloatingWorld(effectTextPosition, this._score);
            
            effectTextPosition = this.Position;
            effectTextPosition.X += 25;

            BlockScoreEffectEventArgs args = new BlockScoreEffectEventArgs();
            args.Position = this.Position;
            args.PositionPanForAudio = this.PositionPanForAudio;
            args.ShowParticleEffects = true;

            // Below 3 is low, 3 to 5 is medium, 6 or more is high. Only the high tier shows a
            // combo text, picked at random from two.
            if (this._screenManager.LevelRepository.ComboCounter < 3)
            {
                this._screenManager.AudioManager.PlaySound(SoundItemID.BlockScoreEffectLow, 1.0f, 0.0f, this.PositionPanForAudio);
                this._screenManager.AudioManager.PlaySound(SoundItemID.BlockScoreVoice, 1.0f, 0.0f, this.PositionPanForAudio);

                this._screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.Happy_Stars_01, this.Position);
                args.ComboStrength = ComboStrength.Low;
            }
            else  if (this._screenManager.LevelRepository.ComboCounter < 6)
            {
                this._screenManager.AudioManager.PlaySound(SoundItemID.BlockScoreEffectMed, 1.0f, 0.0f, this.PositionPanForAudio);
                this._screenManager.AudioManager.PlaySound(SoundItemID.BlockScoreVoice, 1.0f, 0.0f, this.PositionPanForAudio);

                this._screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.Happy_Blend_01, this.Position);
                args.ComboStrength = ComboStrength.Medium;
            }
            else
            {
               this._screenManager.AudioManager.PlaySound(SoundItemID.BlockScoreEffectHigh, 1.0f, 0.0f, this.PositionPanForAudio);
               this._screenManager.AudioManager.PlaySound(SoundItemID.BlockScoreHighCombo, 1.0f, 0.0f, this.PositionPanForAudio);

               this._screenManager.EffectsManager.CreateParticleEffect(ParticleEffectType.Happy_Hearts_01, this.Position);

               if (RandomHelper.NextBool())
               {
                   this._screenManager.EffectsManager.CreateTextEffect_Combo(effectTextPosition, GameplayScreenResource.ComboHigh_LowerText01);
               }
               else
               {
                   this._screenManager.EffectsManager.CreateTextEffect_Combo(effectTextPosition, GameplayScreenResource.ComboHigh_LowerText02);
               }

               args.ComboStrength = ComboStrength.High;
            }        
      
            // Raised after this block's own effects, passing the strength chosen above.
            OnBlockScoreEffect(this, args);
        }

        /// <summary>
        /// Does nothing for blocks without eyes.
        /// </summary>
        private void SetExpressionEyes(EyeState eyeState, EyeStateTracking eyeStateTracking, Vector2 eyeStateTrackingTarget)
        {
            if (this._eyes != null)
            {
                this._eyes.EyeState = eyeState;
                this._eyes.EyeStateTracking = eyeStateTracking;
                this._eyes.EyeStateTrackingTarget = eyeStateTrackingTarget;
            }
        }

        #endregion

        #endregion

        #region Draw and related

        /// <summary>
        /// Colour rules: failure blocks are tinted pink, planks use their own colour, and
        /// everything else is white; all are multiplied by the fade. Layer depths place the
        /// background at 0.046, the image at 0.044, the letter at 0.042, the eyes at 0.041 and the
        /// brackets at 0.04.
        /// </summary>
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, SpriteFont spriteFont, float fade)
        {
            if (this._supportsDrawing == false || this.IsVisible == false)
            {
                return;
            }

            this._fade = fade;

            if (this._isFailureBlock)
            {
                this._drawColor = Color.Pink * this._fade;
            }
            else
            {
                this._drawColor = Color.White * this._fade;
            }

            if (this._blockPersonality == BlockPersonality.Plank)
            {
                this._drawColor = this._color * this._fade;
            }

            //need to do this every frame in order to update animations
            if (this._animationController != null && this._animationController.IsActive)
            {
                // While an animation runs, its current frame replaces the source rectangle every
                // frame.
                this._rectangle = _gameScreen.ScreenManager.SpriteSheetGlobal.SourceRectangle(this._animationController.CurrentAnimationFrameImageName);
            }

            foreach (Vector2 origin in this._blockOriginList)
            {
                // possibly draw a background (containing blocks)

                if (this._blockUsesBackground)
                {
                    // The background is drawn with the block colour, which the threshold rule
                    // switches, while the main image uses the white-based draw colour.
                    Color colorWithFade = this._color * this._fade;
                    Rectangle rect = this._gameScreen.ScreenManager.SpriteSheetGlobal.SourceRectangle(this._blockBackgroundImageName);

                    spriteBatch.Draw(
                    this._texture,
                    this._position,
                    rect,
                    colorWithFade,
                    this._rotation,
                    origin,
                    this._scale,
                    SpriteEffects.None,
                    0.046f);
                }

                // possibly draw an image (containing blocks, ironblocks, gerbils)

                spriteBatch.Draw(
                    this._texture,
                    this._position,
                    this._rectangle,
                    this._drawColor,
                    this._rotation,
                    origin,
                    this._scale,
                    SpriteEffects.None,
                    0.044f);
            }

            #region Draw eyes - happens not during animation

            // Eyes are hidden while an animation plays or its image is dirty, so they never
            // overlay animation frames.
            if (this._eyes != null)
            {
                if (this._animationController == null ||
                    (this._animationController != null && (!this._animationController.IsActive && (!this._animationController.IsImageDirty)))
                    )
                {
                    this._eyes.Draw(elapsedTime, spriteBatch, spriteFont, this._fade, 0.041f);
                }
            }

            #endregion

            #region Draw letter

            if (this._blockPersonality == BlockPersonality.Letter)
            {
                spriteBatch.DrawString(
                    _gameScreen.ScreenManager.SpriteFonts.MenuSpriteFontLargeWhite,
                    this._letter.ToString(),
                    this._position,
                    this._drawColor,
                    this._rotation,
                    this._letterOrigin,
                    this._letterScale,
                    SpriteEffects.None,
                    0.042f);

                Color brktCol = Color.White * this._fade;

                Texture2D leftBrkt = this._screenManager.LetterBracketLeft;
                Texture2D rightBrkt = this._screenManager.LetterBracketRight;

                // Uses the same width category as Load, so the drawn brackets match the textures
                // whose sizes set the scale and origins.
                if (this._letterWidthCategory == LetterWidth.Narrow)
                {
                    leftBrkt = this._screenManager.LetterBracketLeftNarrow;
                    rightBrkt = this._screenManager.LetterBracketRightNarrow;
                }
                else if (this._letterWidthCategory == LetterWidth.Wide)
                {
                    leftBrkt = this._screenManager.LetterBracketLeftWide;
                    rightBrkt = this._screenManager.LetterBracketRightWide;
                }
                else
                {
                    leftBrkt = this._screenManager.LetterBracketLeft;
                    rightBrkt = this._screenManager.LetterBracketRight;
                }

                spriteBatch.Draw(
                    leftBrkt,
                    this._position,
                    null,
                    brktCol,
                    this._rotation,
                    this._bracketOriginLeft,
                    this._bracketScale,
                    SpriteEffects.None,
                    0.04f);

                spriteBatch.Draw(
                    rightBrkt,
                    this._position,
                    null,
                    brktCol,
                    this._rotation,
                    this._bracketOriginRight,
                    this._bracketScale,
                    SpriteEffects.None,
                    0.04f);
            }

            #endregion

            #region Draw physics information if requested

            if (this._screenManager.DebugPhysicsEnabled)
            {
                this.DrawDebugPhysics(spriteBatch);
            }

            #endregion
        }

        /// <summary>
        /// Writes the position and wrapped rotation as two lines stacked 20 units above the block
        /// centre.
        /// </summary>
        private void DrawDebugPhysics(SpriteBatch sb)
        {
            Vector2 debugStringOrigin = this.Position;
            debugStringOrigin.Y -= 20;

            this.DebugDisplay(sb, "_position", this._position.ToString(), debugStringOrigin);

            debugStringOrigin.Y -= 20;
            float rotation = this._rotation.WrapAngle();
            this.DebugDisplay(sb, "_rotation", rotation.ToString("n2"), debugStringOrigin);
        }

        /// <summary>
        /// Draws in black at double size, using the actor's Origin as the text origin.
        /// </summary>
        private void DebugDisplay(SpriteBatch spriteBatch, string debugName, string debugStr, Vector2 debugTextPos)
        {
            string str = debugName + ": " + debugStr;

            spriteBatch.DrawString(
                this._screenManager.SpriteFonts.DetailsFont,
                str,
                debugTextPos,
                Color.Black,
                0,
                this.Origin,
                2f,
                SpriteEffects.None,
                0);
        }

        #endregion

        #region Follow up behaviour as seen in GameplayScreen

        /// <summary>
        /// Only None-personality rectangles and pyramids react. The state is set without changing
        /// the image, so it shows on the next SetExpressionState run.
        /// </summary>
        public void FailureCollisionHappened()
        {
            if (this._blockPersonality == BlockPersonality.None)
            {
                if (this._blockStyle == BlockStyle.Pyramid || this._blockStyle == BlockStyle.Rectangle)
                {
                    this._expressionState = ExprState.AlarmedDueToHit;
                }
            }
        }

        #endregion
    }
}
