/*
 * Static extension helpers for text truncation and wrapping, path cleanup, rectangle and angle
 * geometry, rescaling from a 1280x720 layout to the current screen, time formatting and random
 * picks. WordWrap splits text on CRLF and cuts long lines with BreakLine, and WordWrapAsList
 * splits that result into a list of lines. PixelPerfectWordWrap measures words with a SpriteFont
 * at a scale instead of counting characters. PathResolve calls ResolveOnePair repeatedly, removing
 * one '..' per call, until none remains. GetRandomEntry, GetRandomIndex and GetRandomInt share one
 * Random created by the static constructor.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using GP;

namespace GP
{
    static class ExtensionMethods
    {
        /// <summary>
        /// Shared by every random helper below and seeded once, so all callers draw from one
        /// sequence.
        /// </summary>
        static private Random random;
        /// <summary>
        /// CRLF is the only break WordWrap searches for and emits; a lone '\n' in the input stays
        /// inside a line and counts toward the width.
        /// </summary>
        private const string _newline = "\r\n";
        /// <summary>
        /// Splitting on either character turns each CRLF into an extra empty entry, which
        /// WordWrapAsList then discards.
        /// </summary>
        static private char[] _newlineChars;
        static ExtensionMethods()
        {
            _newlineChars = new char[] { '\r', '\n' };
            // Seeding from the tick count gives a different sequence on each run.
            random = new Random(Environment.TickCount);
        }

        /// <summary>
        /// Null or empty input is returned as is; for other strings a negative maxLength makes
        /// Substring throw.
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        public static void RemoveAll<T>(this List<T> list, Predicate<T> predicate)
        {
            // Walking backwards means RemoveAt only shifts elements that were already checked, so
            // none is skipped.
            for (int i = list.Count - 1; i >= 0; --i)
            {
                if (predicate(list[i]))
                {
                    list.RemoveAt(i);
                }
            }
        }

        public static bool Contains(this Rectangle rectangle, Vector2 position)
        {
            // The casts truncate toward zero, so a position of (-0.5, 3.9) is tested as (0, 3).
            Point point = new Point((int)position.X, (int)position.Y);
            return rectangle.Contains(point);
        }

        public static bool ContainsInflated(this Rectangle rectangle, Vector2 position)
        {
            Point point = new Point((int)position.X, (int)position.Y);

            // The rectangle grows by 20% about its centre, e.g. 100x50 at (0,0) becomes 120x60 at
            // (-10,-5).
            float fInflate = 1.2f;
            float fWidthInflated = rectangle.Width * fInflate;
            float fHeightInflated = rectangle.Height * fInflate;
            float fChangeInWidth = fWidthInflated - rectangle.Width;
            float fChangeInHeight = fHeightInflated - rectangle.Height;

            Rectangle rectangleInflated = new Rectangle(rectangle.X - (int)(fChangeInWidth / 2),
                rectangle.Y - (int)(fChangeInHeight / 2), (int)fWidthInflated, (int)fHeightInflated);

            return rectangleInflated.Contains(point);
        }

        /// <summary>
        /// Each output line, the last included, ends with CRLF. A width below 1 returns the text
        /// untouched, and lines that are only whitespace become empty lines.
        /// </summary>
        public static string WordWrap(this string text, int width)
        {
            int pos, next;
            var sb = new StringBuilder();

            // Lucidity check
            if (width < 1)
                return text;

            // Parse each line of text
            for (pos = 0; pos < text.Length; pos = next)
            {
                // Find end of line
                int eol = text.IndexOf(_newline, pos);

                // No further CRLF, so the current line runs to the end of the text.
                if (eol == -1)
                    next = eol = text.Length;
                else
                    next = eol + _newline.Length;

                // Copy this line of text, breaking into smaller lines as needed
                if (eol > pos)
                {
                    // Example with "the quick brown" and width 10: len 15 is too long, BreakLine
                    // returns 9 and "the quick" is written, the space is skipped, then "brown" (5)
                    // fits.
                    do
                    {
                        int len = eol - pos;

                        if (len > width)
                            len = BreakLine(text, pos, width);

                        sb.Append(text, pos, len);
                        sb.Append(_newline);

                        // Trim whitespace following break
                        pos += len;

                        // Drops the whitespace at a break so the next piece does not start with
                        // it; it stops at eol so the CRLF is left for the outer loop.
                        while (pos < eol && char.IsWhiteSpace(text[pos]))
                            pos++;
                    } while (eol > pos);
                }
                else sb.Append(_newline); // Empty line
            }

            return sb.ToString();
        }

        /// <summary>
        /// Blank entries are dropped, so blank lines in the source do not appear in the list.
        /// </summary>
        public static List<string> WordWrapAsList(this string text, int width)
        {
            List<string> asList = new List<string>(4);

            string properString = text.WordWrap(width);
            string[] splitText = properString.Split(_newlineChars);

            foreach (string s in splitText)
            {
                if ((s != string.Empty) && (s != "") && (s != null))
                {
                    asList.Add(s);
                }
            }

            return asList;
        }

        // word wrap that takes spritefont and adjusts for font scale 
        public static List<string> PixelPerfectWordWrap(this string text, SpriteFont sf, float scale, int width)
        {
            // new list of lines returned
            List<string> _lines = new List<string>(2);

            // When the whole scaled text fits in width, it is returned as a single line without
            // splitting.
            Vector2 result = sf.MeasureString(text) * scale;
            // A null separator splits on whitespace, so runs of spaces yield empty words that each
            // add one more space to the line.
            string[] words = text.Split(null);

            if (result.X > width)
            {
                int counter = 0;

                string temp = "";

                while (true)
                {
                    if (counter >= words.Length)
                    {
                        break;
                    }

                    // Greedy fill: the candidate is measured without its trailing space, and a
                    // word that overflows starts the next line. If the first word alone is wider
                    // than width, the first saved line is empty. Saved lines keep their trailing
                    // space.
                    if ((sf.MeasureString(temp + words[counter]).X * scale) > width)
                    {
                        // save line
                        _lines.Add(temp);
                        // reset temp
                        temp = words[counter] + " ";
                    }

                    else
                    {
                        temp = temp + words[counter] + " ";
                    }

                    ++counter;
                }

                // add left over text, if words[] is empty.
                if (!string.IsNullOrWhiteSpace(temp))
                {
                    // Adds the last partly filled line, which the loop never saves.
                    _lines.Add(temp);
                }
            }

            else
            {
                _lines.Add(text);
            }


            // now find the positions of '~' and add ~1 to next line,
            // so that 2nd line's text doesn't follow '~' of 1st line
            if (_lines.Count > 1)
            {
                for (int i = 0; i < _lines.Count - 1; ++i)
                {
                    // A line holding "~1" and exactly one '~' passes "~1" to the next line. Since
                    // the loop runs forward, a line that gained the prefix and has no other '~'
                    // passes it on again.
                    if (_lines[i].Contains("~1") && _lines[i].IndexOf('~') == _lines[i].LastIndexOf('~'))
                    {
                        _lines[i + 1] = "~1" + _lines[i + 1];
                    }
                }
            }

            return _lines;
        }

        /// <summary>
        /// Gives the length of the part of the max characters from pos that lies before their last
        /// whitespace run, or max if they have none. When the only whitespace is at pos it returns
        /// 0; WordWrap then writes an empty line and its whitespace skip moves pos on.
        /// </summary>
        private static int BreakLine(string text, int pos, int max)
        {
            // Find last whitespace in line
            int i = max - 1;

            while (i >= 0 && !char.IsWhiteSpace(text[pos + i]))
                i--;

            if (i < 0)
                return max;         // No whitespace found; break at maximum length

            // Find start of whitespace
            while (i >= 0 && char.IsWhiteSpace(text[pos + i]))
                i--;

            // Return length of text before whitespace
            return i + 1;
        }

        /// <summary>
        /// Maps an expression state to a texture name suffix. Several states share a name, and any
        /// state not listed logs a warning and falls back to "Norm".
        /// </summary>
        public static string ToTextureString(this ExprState expressionState)
        {
            string textureString;

            switch (expressionState)
            {
                case ExprState.Idle:
                case ExprState.IdleGiggle:
                case ExprState.IdleSneeze:
                    textureString = "Norm";
                    break;
                case ExprState.FearOfBombOne:
                    textureString = "Bomb";
                    break;
                case ExprState.FearOfBombTwo:
                    textureString = "BombTwo";
                    break;
                case ExprState.Flying:
                case ExprState.FlyingFlip:
                case ExprState.FlyingRoll:
                    textureString = "Fly";
                    break;
                case ExprState.HitUp:
                case ExprState.HitDown:
                case ExprState.HitLeft:
                case ExprState.HitRight:
                    textureString = "Norm";
                    break;
                case ExprState.HappyDueToBelowThreshold:
                    textureString = "Win";
                    break;
                case ExprState.HappyDueToLevelComplete:
                    textureString = "Win";
                    break;
                case ExprState.FloraPenguinIdle:
                    textureString = "PenWalkA";
                    break;
                case ExprState.FloraPenguinMoving:
                    textureString = "PenWalkA";
                    break;
                case ExprState.FloraHeavenPenguinIdle:
                    textureString = "HeavPenA";
                    break;
                case ExprState.FloraHeavenPenguinMoving:
                    textureString = "HeavPenA";
                    break;

                case ExprState.ExplosionStart:
                    textureString = "BoomA";
                    break;
                case ExprState.ExplosionEnd:
                    textureString = "BoomI";
                    break;

                case ExprState.BirdIdle:
                    textureString = "birdA";
                    break;
                case ExprState.BirdMoving:
                    textureString = "birdC";
                    break;
                case ExprState.None:
                    textureString = "Norm";
                    break;
                default:
                    var s = "LOG: Warning: Missing a static expression image for state" + expressionState.ToString();
                    Logging.WriteLine(s);
                    textureString = "Norm";
                    break;
            }

            return textureString;
        }

        /// <summary>
        /// Brings the angle into [-π, π] by whole turns, e.g. 4 becomes 4 - 2π ≈ -2.283; exactly ±π
        /// is left unchanged.
        /// </summary>
        public static float WrapAngle(this float angleRadians)
        {
            while (angleRadians < -MathHelper.Pi)
            {
                angleRadians += MathHelper.TwoPi;
            }
            while (angleRadians > MathHelper.Pi)
            {
                angleRadians -= MathHelper.TwoPi;
            }
            return angleRadians;
        }


        /// <summary>
        /// The range excludes min and includes max: with min 0 and max 1, 0 gives false and 1 gives
        /// true.
        /// </summary>
        public static bool IsBetween(this float number, float min, float max)
        {
            return ((number > min) && (number <= max));
        }

        /// <summary>
        /// Forward slashes are deleted, not converted, and only when the path also holds a
        /// backslash: "a\b/c" gives "a\bc".
        /// </summary>
        public static string PathClean(this string path)
        {
            string result = path;
            if (path.Contains(@"\"))
            {
                result = path.Replace("/", "");
            }
            return result;
        }

        /// <summary>
        /// Only paths holding both a backslash and ".." are changed. Example: "a\b\..\c" takes one
        /// pass to become "a\c". The loop ends only when no ".." substring is left anywhere, so a
        /// name like "x..y" is never removed and the limit of 100 passes raises the exception.
        /// </summary>
        public static string PathResolve(this string path)
        {
            string result = path;
            if (path.Contains(@"\") && path.Contains(@".."))
            {

                int counter = 0;

                do
                {
                    result = ResolveOnePair(result, @"\", @"..");
                    ++counter;

                    if (counter > 100)
                    {
                        throw new Exception ("Resolve path wrong");
                    }
                       
                } while (result.Contains(@"..")); // i.e. while there's still more to resolve
            }

            return result;
        }

        private static string ResolveOnePair(string s, string separator, string directoryTraverser)
        {
            // Empty segments are dropped, so a leading, trailing or doubled separator does not
            // appear in the result: "\a\..\b" gives "b".
            string[] splitArray = s.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sb = new StringBuilder(System.String.Empty);

            // if a b c ..
            if (splitArray[0] == directoryTraverser)
            {
                // can basically discard the leading ..
                for (int i = 1; i < splitArray.Length; ++i)
                {
                    // A leading ".." has no name before it to cancel, so it is dropped: "..\a\b"
                    // gives "a\b".
                    sb.Append(splitArray[i]);
                    if (i < splitArray.Length - 1)
                    {
                        sb.Append(separator);
                    }
                }
            }
            else
            {
                // The flags limit each call to removing the first name that has ".." after it and
                // the first "..". With "a\..\b\.." the first call gives "b\.." and the second
                // gives "".
                bool dontAddPair = false;
                bool dontAddDoubleDots = false;

                for (int i = 0; i < splitArray.Length; ++i)
                {
                    if (splitArray[i] == directoryTraverser && !dontAddDoubleDots)
                    {
                        dontAddDoubleDots = true;
                    }

                    // not good enough. Assumes that .. comes immediately after another text directory name
                    else if (i < splitArray.Length - 1 && splitArray[i + 1] == directoryTraverser && !dontAddPair)
                    {
                        dontAddPair = true;
                    }

                    else
                    {
                        sb.Append(splitArray[i]);
                        if (i < splitArray.Length - 1)
                        {
                            sb.Append(separator);
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Examples: "Textures/System\blank.png" gives "blank", and "a.b.c" gives "a". A name
        /// starting with '.' gives an empty string, and a '#' in the path also counts as a
        /// separator.
        /// </summary>
        public static string GetFilenameFromPath(this string filenameWithPath)
        {
            // make into one char type
            var newFilename = filenameWithPath.Replace('/', '#');
            newFilename = newFilename.Replace("\\".ToCharArray()[0], '#');

            // get the bit after the last '#'
            string[] path = newFilename.Split('#');
            string nameOnly = path[path.Length - 1];

            // remove the extension string
            path = nameOnly.Split('.');
            string finalFileName = path[0];

            return finalFileName;
        }

        /// <summary>
        /// The corners run top-left, top-right, bottom-right, bottom-left, which is clockwise on
        /// screen where y grows downward.
        /// </summary>
        public static List<Vector2> GetPointList(this Rectangle rect)
        {
            List<Vector2> vertices = new List<Vector2>(4);

            Vector2 cornerVec = new Vector2(rect.Left, rect.Top);
            vertices.Add(cornerVec);

            cornerVec = new Vector2(rect.Right, rect.Top);
            vertices.Add(cornerVec);

            cornerVec = new Vector2(rect.Right, rect.Bottom);
            vertices.Add(cornerVec);

            cornerVec = new Vector2(rect.Left, rect.Bottom);
            vertices.Add(cornerVec);

            return vertices;
        }

        /// <summary>
        /// The result has the desired width-to-height ratio times squashyFactor and is clamped to
        /// the source size. It is centred in a box of that size placed at (0,0), not at the
        /// source's own X and Y. Example: 1280x720 with ratio 4/3 gives 960x720 at X 160.
        /// </summary>
        public static Rectangle GetLargestRectangle(this Rectangle sourceRect, float desiredAspectRatio, float squashyFactor = 1f)
        {
            Rectangle result = new Rectangle();
            
            float sourceAspectRatio = (float)sourceRect.Width / (float)sourceRect.Height;
            if (desiredAspectRatio < sourceAspectRatio)
            {
                // current ratio is wider than desired ratio
                result.Height = sourceRect.Height;
                result.Y = 0;
                result.Width = (int)((float)sourceRect.Height * desiredAspectRatio * squashyFactor);
                if (result.Width > sourceRect.Width)
                {
                    result.Width = sourceRect.Width;
                }

                // Centres the result on the axis that was shortened; the other axis fills the
                // source.
                result.X = (int)(0.5f * (sourceRect.Width - result.Width));
                if (result.X < 0) result.X = 0;
            }
            else
            {
                // current ratio is narrower than desired ratio
                result.Width = sourceRect.Width;
                result.X = 0;
                // Example: 720x1280 with ratio 1 gives 720x720 at Y 280.
                result.Height = (int)((float)sourceRect.Width / desiredAspectRatio * squashyFactor);
                if (result.Height > sourceRect.Height)
                {
                    result.Height = sourceRect.Height;
                }
                result.Y = (int)(0.5f * (sourceRect.Height - result.Height));
                if (result.Y < 0) result.Y = 0;
            }

            return result;

        }
        
        public static string ToStringOnOff(this bool boolValue)
        {
            return boolValue ? "on" : "off";
        }

        public static string ToStringYesNo(this bool boolValue)
        {
            return boolValue ? "Yes" : "No";
        }

        /// <summary>
        /// Maps a point laid out on a 1280x720 screen to the current screen size, e.g. (640, 360)
        /// becomes (960, 540) at 1920x1080.
        /// </summary>
        public static Vector2 ToCurrentBackBuffer(this Vector2 vector)
        {
            return new Vector2((vector.X / 1280.0f) * GerbilPhysicsGame.ScreenX, (vector.Y / 720) * GerbilPhysicsGame.ScreenY);
        }

        public static Rectangle ToCurrentBackBuffer(this Rectangle rect)
        {
            float x = GerbilPhysicsGame.ScreenX / 1280f;
            float y = GerbilPhysicsGame.ScreenY / 720f;
            // Each of the four values is scaled and then truncated on its own.
            return new Rectangle((int)((float)rect.X * x), (int)((float)rect.Y * y), (int)((float)rect.Width * x), (int)((float)rect.Height * y));
        }

        public static float ToCurrentScale(this float f)
        {
            // Only the horizontal ratio is used, so at a screen width of 800 every size is
            // multiplied by 0.625.
            return f * GerbilPhysicsGame.ScreenX / 1280f;
        }

        public static Vector2 ToCurrentScale(this Vector2 vector)
        {
            // Each axis is scaled on its own, so shapes stretch when the screen is not 16:9.
            return new Vector2(vector.X * GerbilPhysicsGame.ScreenX / 1280f, vector.Y * GerbilPhysicsGame.ScreenY / 720f);
        }

        /// <summary>
        /// Returns a unit vector: 0 gives (1, 0) and π/2 gives (0, 1), which points down the
        /// screen.
        /// </summary>
        public static Vector2 ToVector2(this float angle)
        {
            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);

            return new Vector2(x, y);
        }

        // For testing
        public static Vector2 TestToVector2(float angle)
        {
            float x = (float)Math.Cos(angle);
            float y = (float)Math.Sin(angle);

            return new Vector2(x, y);
        }

        public static float ToRadians( this Vector2 vector)
        {
            // Inverts ToVector2 up to whole turns: (1, 0) gives 0 and (0, 1) gives π/2. Results
            // run from -3π/2 to π/2, so WrapAngle is needed when a value in [-π, π] is required.
            return (float)Math.Atan2(vector.X, -vector.Y)-MathHelper.PiOver2;
        }

        // overload
        public static float ToRadians(float x, float y)
        {
            return (float)Math.Atan2(x, -y) - MathHelper.PiOver2;
        }

        /// <summary>
        /// Shows only the units down from the largest non-zero one, with one or two digits for it.
        /// Example: 75.36 seconds gives "1:15.3" with Colon and "1m 15.3s" otherwise. Whole days
        /// are not shown, so 25 hours prints as "1:00:00.0".
        /// </summary>
        public static string ToTimeStringHHMMSSs(this float seconds, FloatToTimeStringSeparatorType separatorFormat)
        {
            TimeSpan span = TimeSpan.FromSeconds(seconds);
            // Milliseconds are truncated, so 999 ms shows as 9 tenths.
            int tenthsofSeconds = (span.Milliseconds / 100);

            if (span.Hours > 9)
            {
                if (separatorFormat == FloatToTimeStringSeparatorType.Colon)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:D2}:{1:D2}:{2:D2}.{3:D1}", span.Hours, span.Minutes, span.Seconds, tenthsofSeconds);
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:D2}h {1:D2}m {2:D2}.{3:D1}s", span.Hours, span.Minutes, span.Seconds, tenthsofSeconds);
                }
            }

            if (span.Hours > 0 && span.Hours <= 9)
            {
                if (separatorFormat == FloatToTimeStringSeparatorType.Colon)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:D1}:{1:D2}:{2:D2}.{3:D1}", span.Hours, span.Minutes, span.Seconds, tenthsofSeconds);
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:D1}h {1:D2}m {2:D2}.{3:D1}s", span.Hours, span.Minutes, span.Seconds, tenthsofSeconds);
                }
            }

            if (span.Minutes > 9)
            {
                if (separatorFormat == FloatToTimeStringSeparatorType.Colon)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:D2}:{1:D2}.{2:D1}", span.Minutes, span.Seconds, tenthsofSeconds);
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:D2}m {1:D2}.{2:D1}s", span.Minutes, span.Seconds, tenthsofSeconds);
                }
            }

            if (span.Minutes > 0 && span.Minutes <= 9)
            {
                if (separatorFormat == FloatToTimeStringSeparatorType.Colon)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:D1}:{1:D2}.{2:D1}", span.Minutes, span.Seconds, tenthsofSeconds);
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:D1}m {1:D2}.{2:D1}s", span.Minutes, span.Seconds, tenthsofSeconds);
                }
            }

            if (span.Seconds > 9)
            {
                if (separatorFormat == FloatToTimeStringSeparatorType.Colon)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:D2}.{1:D1}", span.Seconds, tenthsofSeconds);
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:D2}.{1:D1}s", span.Seconds, tenthsofSeconds);
                }
            }

            if (separatorFormat == FloatToTimeStringSeparatorType.Colon)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:D1}.{1:D1}", span.Seconds, tenthsofSeconds);
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:D1}.{1:D1}s", span.Seconds, tenthsofSeconds);
            }

        }

        public static int SumAllEntries(this int[] sourceArray)
        {
            // An empty array sums to 0.
            int totalSum = 0;
            foreach (var i in sourceArray)
            {
                totalSum += i;
            }
            return totalSum;
        }

        public static T GetRandomEntry<T>(this List<T> someListOfTypeT)
        {        
            int count = someListOfTypeT.Count;
            if (count > 0)
            {
                int indexOfEntry = random.Next(0, count);
                return someListOfTypeT[indexOfEntry];
            }

            // An empty list gives default(T), which is indistinguishable from a stored default
            // value.
            return default(T);
        }

        public static int GetRandomIndex<T>(this List<T> someListOfTypeT)
        {
            int count = someListOfTypeT.Count;
            if (count > 0)
            {
                int indexOfEntry = random.Next(0, count);
                return indexOfEntry;
            }

            // An empty list gives 0, which is not a valid index into it.
            return 0;
        }

        public static int GetRandomInt(int min, int max)
        {
            // The upper bound is exclusive: min 1 and max 6 gives 1 to 5, and min above max makes
            // Random.Next throw.
            return random.Next(min, max);
        }

    }
}
