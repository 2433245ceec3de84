/*
 * Draws text in which bracketed tags such as [B] become characters from a separate glyph font, and
 * '~'-prefixed digit codes recolour parts of the text. LoadContent fills the tag table and picks
 * both fonts, and it must run before Draw, since the fonts are only assigned there. Draw stores
 * its settings in fields, turns newlines into [NL] tags and hands off to DrawText. DrawText walks
 * the string tag by tag, sending plain runs to DrawString and tags to DrawGlyph, and each returns
 * the offset the pen moves by.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace GP
{
    public class SpriteBatchTexts
    {
        //basic
        private Color[] _colors = {
                                  Color.White,Color.LightBlue,Color.Navy, //0,1,2
                                  Color.Green,Color.Red,Color.Brown,      //3,4,5
                                  Color.Purple,Color.Orange,Color.Yellow, //6,7,8
                                  Color.Lime,Color.Black,Color.Aqua,      //9,10,11
                                  Color.Blue,Color.Fuchsia,Color.Gray,Color.Silver    //12,13,14,15
                              };
        private float _mainGlyphScale;


        //sprite and text
        private SpriteFont _font;
        private SpriteFont _glyphFont;
        /// <summary>
        /// Maps tag text, brackets included, to the character drawn from the glyph font; any tag
        /// not listed here other than [NL] is drawn as plain text.
        /// </summary>
        private Dictionary<string, string> _glyphs = new Dictionary<string, string>();
        /// <summary>
        /// Vertical step taken at the next [NL]; glyphs can change it while a line is drawn, and
        /// each newline resets it to the text font's line spacing.
        /// </summary>
        private float _lineHeight;

        //finally the function parameters on a need to have basis
        private Vector2 _startPosition;
        /// <summary>
        /// Together with _startPosition, these are set at the start of each Draw and read by the
        /// helper methods for the rest of that call, so Draw must assign them before DrawText runs.
        /// </summary>
        private Color _textColor;
        private Color _glyphColor;
        private bool _isShadow;

        private const float _bigGlyphScale = 0.55f;
        private float _glyphScale;

        //Get Set
        public float GlyphScale
        {
            get { return _mainGlyphScale; }
            set { _mainGlyphScale = value; }
        }

        public SpriteBatchTexts()
        {
            _mainGlyphScale = 0.75f;
        }
        public void LoadContent(ContentManager content, ScreenManager screenManager, SpriteFont textSpriteFont)
        {
            // A fresh dictionary is made so that calling LoadContent again does not throw when Add
            // meets keys that are already present.
            _glyphs = new Dictionary<string, string>();
            _glyphs.Add("[B]", " ");
            _glyphs.Add("[D]", "\"");
            _glyphs.Add("[E]", "!");
            _glyphs.Add("[U]", "#");
            _glyphs.Add("[CB]", "$");
            _glyphs.Add("[CS]", "%");
            _glyphs.Add("[CG]", "&");
            _glyphs.Add("[G]", "(");
            _glyphs.Add("[W]", "'");
            _glyphs.Add("[H]", "'");
            //now assign fonts
            _font = textSpriteFont;
            _glyphFont = screenManager.SpriteFonts.GlyphsSpriteFont;
        }
        /// <summary>
        /// input text,
        /// position,
        /// text colour,
        /// glyph colour,
        /// shadow
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, string text, Vector2 position, Color textCol, Color glyphCol, bool shadow)
        {
            _startPosition = position;
            _textColor = textCol;
            _glyphColor = glyphCol;
            _isShadow = shadow;

            // Newlines become [NL] tags, so line breaks go through the same tag path as glyphs.
            string wordWrappedText = text.Replace("\n", "[NL]");

            DrawText(spriteBatch, wordWrappedText, position);
        }
        /// <summary>
        /// called by the above function
        /// </summary>
        private void DrawText(SpriteBatch spriteBatch, string text, Vector2 position)
        {
            // The ']' is searched for from the first '[' onward, so the pair found brackets the
            // first tag in the string.
            int indOfStart = text.IndexOf('[');
            int indOfEnd = text.IndexOf(']', indOfStart != -1 ? indOfStart : 0);

            // Text before the tag is drawn only when the tag does not start the string; for
            // "Hi[B]x", this draws "Hi", then the tag [B], then the recursive call draws "x",
            // which has no brackets and so goes through the final DrawString.
            if (indOfStart > 0)
            {
                position += DrawString(spriteBatch, text.Substring(0, indOfStart), position);
            }

            if (indOfStart != -1 && indOfEnd != -1)
            {
                position += DrawGlyph(text.Substring(indOfStart, indOfEnd - indOfStart + 1),
                    spriteBatch, position);
            }

            if (indOfEnd != -1)
            {
                DrawText(spriteBatch, text.Substring(indOfEnd + 1), position);
            }
            else
            {
                DrawString(spriteBatch, text, position);
            }
        }
        private Vector2 DrawGlyph(String tag, SpriteBatch spriteBatch, Vector2 position)
        {
            if (_glyphs.ContainsKey(tag))
            {
                tag = _glyphs[tag];
            }
            else
            {
                //handle new lines
                if (tag == "[NL]")
                {
                    // The X part moves the pen back to the start column, and the Y part drops it
                    // by the stored line height, before that height is reset for the next line.
                    Vector2 tempVector2 = new Vector2(_startPosition.X - position.X, _lineHeight);
                    _lineHeight = _font.LineSpacing;
                    return tempVector2;
                }
                //no picture so display text as normal
                else
                {
                    // An unknown tag keeps its brackets and is drawn in the text font, moving the
                    // pen by its width.
                    return DrawString(spriteBatch, tag, position);
                }
            }
            Vector2 origin;
            Vector2 glyphWidth;
            if (tag == "")
            {
                glyphWidth = _glyphFont.MeasureString(tag) * _mainGlyphScale * _bigGlyphScale;
                _glyphScale = _mainGlyphScale * _bigGlyphScale;
            }
            else
            {
                glyphWidth = _glyphFont.MeasureString(tag) * _mainGlyphScale;
                _glyphScale = _mainGlyphScale;
            }
            // Only the glyph's scaled width is returned, so drawing a glyph never moves the pen
            // down.
            origin = new Vector2(glyphWidth.X, 0);
            if (_lineHeight < (glyphWidth.Y * 0.5f))
            {
                _lineHeight = glyphWidth.Y * 0.4f;
            }
            Vector2 location;
            // Used as the draw origin, this shifts the glyph vertically by half its scaled height
            // less a fixed 15 units.
            location = new Vector2(0, glyphWidth.Y / 2 - 15);

            //if not shadow then actually draw the image in
            if (!_isShadow)
            {
                // In the shadow pass the glyph is skipped but its width is still returned, so the
                // text after it lands where it does in the normal pass.
                spriteBatch.DrawString(_glyphFont, tag, position, _glyphColor, 0,
                    location, _glyphScale, SpriteEffects.None, 0f);
            }
            return origin;

        }
        private Vector2 DrawString(SpriteBatch spriteBatch, string text, Vector2 position)
        {
            DrawStringWithColor(spriteBatch, _font, position, text, _textColor);
            // The returned width is measured on the string as passed, with any colour codes still
            // in it.
            return new Vector2(_font.MeasureString(text).X, 0);
        }

        private float MeasureWord(string text)
        {
            float width = 0;
            int indOfStart = text.IndexOf('[');
            int indOfEnd = text.IndexOf(']', indOfStart != -1 ? indOfStart : 0);

            if (indOfStart > 0)
            {
                width = _font.MeasureString(text.Substring(0, indOfStart)).X;
            }

            if (indOfStart != -1 && indOfEnd != -1)
            {
                width += MeasureTag(text.Substring(indOfStart, indOfEnd - indOfStart + 1));
            }

            if (indOfEnd != -1)
            {
                width += MeasureWord(text.Substring(indOfEnd + 1));
            }
            else
            {
                return _font.MeasureString(text).X;
            }
            if (width < 0)
            {
                width = 0;
            }
            return width;
        }

        private float MeasureTag(string tag)
        {
            if (_glyphs.ContainsKey(tag))
            {
                return _glyphFont.MeasureString(_glyphs[tag]).X;
            }
            else
            {
                if (tag == "[NL]")
                {
                    // Negative infinity makes the width of the MeasureWord call that meets [NL]
                    // negative, and that call's clamp then turns it into 0.
                    return float.NegativeInfinity;
                }
                else
                {
                    return _font.MeasureString(tag).X;
                }
            }
        }
        /// <summary>
        /// Draws text with colour codes
        /// </summary>
        ///
        private void DrawStringWithColor(
            SpriteBatch spriteBatch,
            SpriteFont font,
            Vector2 xy,
            string str, Color color)
        {
            Color c;

            // For example, "~4Hit~ now" splits into "", "4Hit" and " now"; "4Hit" selects index 4,
            // Red, and is drawn as "Hit", while the other parts use the given colour.
            string[] words = str.Split(new char[] { '~' });//split into colour commands

            int addX = 0;
            for (int iWords = 0; iWords < words.Length; iWords++)
            {
                c = color;
                // Only parts longer than two characters are checked for a code, so "4a" is drawn
                // as it stands, in the given colour.
                if (words[iWords].Length > 2)
                {
                    //Determine which color to make the font
                    int colorIndex = -1;
                    if (char.IsNumber(words[iWords][0]) && char.IsNumber(words[iWords][1]))
                    {
                        colorIndex = int.Parse(words[iWords][0].ToString()) * 10 + int.Parse(words[iWords][1].ToString());
                        words[iWords] = words[iWords].Substring(2);  //cut out color indicator
                    }
                    //single digit colour index
                    else if (char.IsNumber(words[iWords][0]) && !char.IsNumber(words[iWords][1]))
                    {
                        colorIndex = int.Parse(words[iWords][0].ToString());
                        words[iWords] = words[iWords].Substring(1);  //cut out color indicator
                    }
                    //apply colour unless drawing the shadow
                    if (colorIndex < _colors.Length && colorIndex >= 0 && _isShadow==false)
                        c = _colors[colorIndex];
                    else
                        c = color;
                }
                spriteBatch.DrawString(font, words[iWords], xy + new Vector2(addX, 0), c);//paint word
                addX += (int)font.MeasureString(words[iWords]).X;//inc word length
            }
        }

    }
}
