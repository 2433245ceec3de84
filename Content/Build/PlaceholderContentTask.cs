// MSBuild task (compiled by RoslynCodeTaskFactory from Content/Content.targets) that writes the game's placeholder
// content as MonoGame .xnb files: flat-colour textures, silent sound effects, songs (an .xnb pointing at a copy of a
// silent .ogg), curves and sprite sheets, all listed in Content/placeholders.txt. It also copies the fonts built by
// the MonoGame content builder into the output, adding the extra advance the list asks for.
// A file is only written when it is missing or older than the inputs (the list, the .ogg, this file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

/// <summary>
/// Turns each line of the asset list into .xnb files under OutputDir and copies the built fonts.
/// Any error in the list goes through Fail, which throws ListException; Execute catches it and logs
/// it against the list file.
/// </summary>
public class WritePlaceholderContent : Task
{
    /// <summary>The asset list (Content/placeholders.txt).</summary>
    [Required] public string ListFile { get; set; }

    /// <summary>The output content folder ($(OutDir)Content).</summary>
    [Required] public string OutputDir { get; set; }

    /// <summary>The silent .ogg copied beside every song .xnb.</summary>
    [Required] public string SilentOgg { get; set; }

    /// <summary>Folder holding the fonts built by mgcb (Fonts/*.xnb below it); may be empty.</summary>
    public string BuiltFontsDir { get; set; }

    /// <summary>Other files whose change must rewrite everything (the targets file, this source).</summary>
    public ITaskItem[] ExtraInputs { get; set; }

    /// <summary>
    /// Counts every file actually written: .xnb files, copied .ogg files and copied fonts. Files
    /// skipped as fresh are not counted.
    /// </summary>
    [Output] public int WrittenCount { get; set; }

    /// <summary>
    /// The newest write time among the list, the silent .ogg and the extra inputs. IsFresh compares
    /// outputs against it, so touching any of these inputs rewrites every placeholder.
    /// </summary>
    DateTime _inputsTime;
    /// <summary>
    /// Set for each list line before it is parsed, so that the catch in Execute can report the line
    /// number of the failing line.
    /// </summary>
    int _lineNumber;
    /// <summary>
    /// Appended to Fail's message. It is cleared after the list loop, so failures raised while
    /// laying out sheets carry no line text.
    /// </summary>
    string _lineText;

    /// <summary>
    /// One sprite sheet from a "sheet" line. Regions keeps list order for the layout, and
    /// RegionsByName finds regions for "frame" lines. Frames is filled only by WriteSheet, and
    /// FrameNames rejects a frame name used twice anywhere in the sheet.
    /// </summary>
    sealed class Sheet
    {
        public string Name;
        public int Width, Height;
        public List<Region> Regions = new List<Region>();
        public Dictionary<string, Region> RegionsByName = new Dictionary<string, Region>();
        public List<KeyValuePair<string, Rectangle>> Frames = new List<KeyValuePair<string, Rectangle>>();
        public HashSet<string> FrameNames = new HashSet<string>(StringComparer.Ordinal);
    }

    /// <summary>
    /// A block of one colour in a sheet. X, Y, Width and Height stay zero until WriteSheet lays it
    /// out; its size comes from its largest frame.
    /// </summary>
    sealed class Region
    {
        public string Name;
        public Rgb Color;
        public int X, Y, Width, Height;
        /// <summary>
        /// Frames listed for this region in list order. Each frame keeps its own size, and all of
        /// them are drawn from the region's top-left corner.
        /// </summary>
        public List<KeyValuePair<string, Size>> Frames = new List<KeyValuePair<string, Size>>();
    }

    struct Size { public int W, H; }
    struct Rectangle { public int X, Y, W, H; }
    // Stored premultiplied by alpha, as MonoGame's content pipeline stores textures (drawn with BlendState.AlphaBlend).
    struct Rgb
    {
        public byte R, G, B, A;
        /// <summary>
        /// Example: new Rgb(255, 0, 0, 128) gives R = 255*128/255 = 128, G = 0, B = 0, A = 128.
        /// With the default alpha of 255, the channels are unchanged.
        /// </summary>
        public Rgb(int r, int g, int b, int a = 255) { R = (byte)(r * a / 255); G = (byte)(g * a / 255); B = (byte)(b * a / 255); A = (byte)a; }
    }

    /// <summary>
    /// Works in three steps: it finds the input time, parses and writes the list line by line, then
    /// writes the sheets and copies the fonts. Sheets wait until the end because their regions and
    /// frames may come on any later line.
    /// </summary>
    public override bool Execute()
    {
        try
        {
            // The list and the silent .ogg are required and read directly. Extra inputs that do
            // not exist on disk are skipped instead of failing.
            _inputsTime = File.GetLastWriteTimeUtc(ListFile);
            DateTime t = File.GetLastWriteTimeUtc(SilentOgg);
            if (t > _inputsTime) _inputsTime = t;
            if (ExtraInputs != null)
            {
                foreach (ITaskItem item in ExtraInputs)
                {
                    string p = item.GetMetadata("FullPath");
                    if (File.Exists(p))
                    {
                        t = File.GetLastWriteTimeUtc(p);
                        if (t > _inputsTime) _inputsTime = t;
                    }
                }
            }

            Dictionary<string, float> fontAdvance = new Dictionary<string, float>(StringComparer.Ordinal);
            List<Sheet> sheets = new List<Sheet>();
            Dictionary<string, Sheet> sheetsByName = new Dictionary<string, Sheet>(StringComparer.Ordinal);
            HashSet<string> assets = new HashSet<string>(StringComparer.Ordinal);

            // Each line is a kind word followed by blank-separated values. Blank lines and lines
            // that are only a comment produce no tokens and are skipped.
            string[] lines = File.ReadAllLines(ListFile);
            for (int i = 0; i < lines.Length; i++)
            {
                _lineNumber = i + 1;
                _lineText = lines[i];
                string line = lines[i];
                line = StripComment(line);
                string[] tok = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (tok.Length == 0) continue;

                // A sheet must be listed before its regions, and a region before its frames,
                // because GetSheet and the region lookup fail on names not yet seen.
                switch (tok[0])
                {
                    case "texture":
                    {
                        Need(tok, 3);
                        Size size = ParseSize(tok[2]);
                        // Without a colour token, the texture gets a colour derived from its name
                        // plus a darker outline. A fifth token "disc" turns the given colour into
                        // a round, fading blot.
                        string colour = tok.Length > 3 ? tok[3] : null;
                        foreach (string name in Expand(tok[1]))
                        {
                            AddAsset(assets, name);
                            string path = AssetPath(name, ".xnb");
                            if (IsFresh(path)) continue;
                            byte[] rgba = colour == null
                                ? Outlined(size.W, size.H, ColourFromName(name))
                                : tok.Length > 4 && tok[4] == "disc"
                                    ? Disc(size.W, size.H, ParseColour(colour))
                                    : Flat(size.W, size.H, ParseColour(colour));
                            WriteXnb(path, new[] { "Microsoft.Xna.Framework.Content.Texture2DReader" }, w => WriteTexture(w, size.W, size.H, rgba));
                        }
                        break;
                    }
                    case "sound":
                    {
                        Need(tok, 2);
                        // The duration is in milliseconds and defaults to 100; songs default to
                        // 2000.
                        int ms = tok.Length > 2 ? ParseInt(tok[2]) : 100;
                        foreach (string name in Expand(tok[1]))
                        {
                            AddAsset(assets, name);
                            string path = AssetPath(name, ".xnb");
                            if (IsFresh(path)) continue;
                            WriteXnb(path, new[] { "Microsoft.Xna.Framework.Content.SoundEffectReader" }, w => WriteSilentSound(w, ms));
                        }
                        break;
                    }
                    case "song":
                    {
                        Need(tok, 2);
                        int ms = tok.Length > 2 ? ParseInt(tok[2]) : 2000;
                        foreach (string name in Expand(tok[1]))
                        {
                            AddAsset(assets, name);
                            string path = AssetPath(name, ".xnb");
                            // The .ogg sits beside the .xnb under the same name, and the .xnb
                            // stores only the file name, so the pair must stay in the same folder.
                            // Each of the two files is checked for freshness on its own.
                            string ogg = AssetPath(name, ".ogg");
                            string oggFileName = Path.GetFileName(ogg);
                            if (!IsFresh(path))
                            {
                                // The root is the file name followed by the duration as a typed
                                // object. Type id 2 selects Int32Reader, the second reader in the
                                // list.
                                WriteXnb(path, new[] { "Microsoft.Xna.Framework.Content.SongReader", "Microsoft.Xna.Framework.Content.Int32Reader" }, w =>
                                {
                                    w.Write(oggFileName);
                                    Write7(w, 2);   // the duration is read with ReadObject<int>
                                    w.Write(ms);
                                });
                            }
                            if (!IsFresh(ogg))
                            {
                                File.WriteAllBytes(ogg, File.ReadAllBytes(SilentOgg));   // (File.Copy keeps the old time)
                                WrittenCount++;
                            }
                        }
                        break;
                    }
                    case "curve":
                    {
                        Need(tok, 3);
                        bool linear = false;
                        List<float[]> keys = new List<float[]>();
                        // Every token after the name is either the word "linear", which may appear
                        // anywhere, or a position=value key. For example, "curve Fade 0=1 0.5=0"
                        // gives two keys.
                        for (int k = 2; k < tok.Length; k++)
                        {
                            if (tok[k] == "linear") { linear = true; continue; }
                            string[] pv = tok[k].Split('=');
                            if (pv.Length != 2) Fail("a curve key is written position=value, not " + tok[k]);
                            keys.Add(new[] { ParseFloat(pv[0]), ParseFloat(pv[1]) });
                        }
                        // The keys are sorted by position, so they may be listed in any order. The
                        // tangents computed in WriteCurve assume this order.
                        keys.Sort((a, b) => a[0].CompareTo(b[0]));
                        foreach (string name in Expand(tok[1]))
                        {
                            AddAsset(assets, name);
                            string path = AssetPath(name, ".xnb");
                            if (IsFresh(path)) continue;
                            WriteXnb(path, new[] { "Microsoft.Xna.Framework.Content.CurveReader" }, w => WriteCurve(w, keys, linear));
                        }
                        break;
                    }
                    case "sheet":
                    {
                        Need(tok, 3);
                        Size size = ParseSize(tok[2]);
                        Sheet sheet = new Sheet { Name = tok[1], Width = size.W, Height = size.H };
                        // Sheet names also go through AddAsset, so a sheet cannot share a name
                        // with a texture, sound or other asset.
                        if (sheetsByName.ContainsKey(sheet.Name)) Fail("sheet " + sheet.Name + " is listed twice");
                        AddAsset(assets, sheet.Name);
                        sheets.Add(sheet);
                        sheetsByName[sheet.Name] = sheet;
                        break;
                    }
                    case "region":
                    {
                        Need(tok, 4);
                        Sheet sheet = GetSheet(sheetsByName, tok[1]);
                        if (sheet.RegionsByName.ContainsKey(tok[2])) Fail("region " + tok[2] + " is listed twice");
                        Region region = new Region { Name = tok[2], Color = ParseColour(tok[3]) };
                        sheet.Regions.Add(region);
                        sheet.RegionsByName[region.Name] = region;
                        break;
                    }
                    case "frame":
                    {
                        Need(tok, 5);
                        Sheet sheet = GetSheet(sheetsByName, tok[1]);
                        Region region;
                        // The frame size applies to every name pattern on the line, and each
                        // pattern may expand into several frame names.
                        if (!sheet.RegionsByName.TryGetValue(tok[2], out region)) Fail("sheet " + sheet.Name + " has no region " + tok[2]);
                        Size size = ParseSize(tok[3]);
                        for (int k = 4; k < tok.Length; k++)
                        {
                            foreach (string name in Expand(tok[k]))
                            {
                                // Frame names must be unique across the whole sheet, not only
                                // within one region.
                                if (!sheet.FrameNames.Add(name)) Fail("frame " + name + " is listed twice in " + sheet.Name);
                                region.Frames.Add(new KeyValuePair<string, Size>(name, size));
                            }
                        }
                        break;
                    }
                    case "fontadvance":
                    {
                        Need(tok, 3);
                        // A later fontadvance line for the same font replaces the earlier value
                        // without an error.
                        fontAdvance[Normalise(tok[1])] = ParseFloat(tok[2]);
                        break;
                    }
                    default:
                        Fail("unknown kind " + tok[0]);
                        break;
                }
            }

            _lineText = null;
            foreach (Sheet sheet in sheets)
            {
                WriteSheet(sheet);
            }

            // Fonts are copied after the list is parsed, because fontAdvance must be complete
            // before the first font is read.
            CopyFonts(fontAdvance);

            Log.LogMessage(MessageImportance.Normal, "Placeholder content: {0} assets listed, {1} files written to {2}", assets.Count, WrittenCount, OutputDir);
            // Besides ListException, this also returns false if anything else has logged an error
            // during the run.
            return !Log.HasLoggedErrors;
        }
        catch (ListException e)
        {
            // Only list errors are caught here. Other exceptions, such as I/O failures, leave
            // Execute uncaught.
            Log.LogError(null, null, null, ListFile, _lineNumber, 0, 0, 0, "{0}", e.Message);
            return false;
        }
    }

    sealed class ListException : Exception { public ListException(string m) : base(m) { } }

    /// <summary>
    /// Never returns normally. Callers that follow Fail with a return only do so to satisfy the
    /// compiler.
    /// </summary>
    void Fail(string message)
    {
        throw new ListException(message + (_lineText != null ? " (line: " + _lineText.Trim() + ")" : ""));
    }

    /// <summary>
    /// The count includes the kind word, so Need(tok, 3) asks for two values after it.
    /// </summary>
    void Need(string[] tok, int count)
    {
        if (tok.Length < count) Fail(tok[0] + " needs at least " + (count - 1) + " values");
    }

    /// <summary>
    /// Names are compared after Normalise, so "a\b" and "a/b" count as the same asset and are
    /// rejected as listed twice.
    /// </summary>
    void AddAsset(HashSet<string> assets, string name)
    {
        if (!assets.Add(Normalise(name))) Fail("asset " + name + " is listed twice");
    }

    Sheet GetSheet(Dictionary<string, Sheet> sheets, string name)
    {
        Sheet sheet;
        if (!sheets.TryGetValue(name, out sheet)) Fail("no sheet " + name + " listed above");
        return sheet;
    }

    static string Normalise(string name)
    {
        return name.Replace('\\', '/');
    }

    /// <summary>
    /// Creates the output folder as a side effect. This happens even when the file then turns out
    /// to be fresh and is not written.
    /// </summary>
    string AssetPath(string name, string extension)
    {
        string path = Path.Combine(OutputDir, Normalise(name).Replace('/', Path.DirectorySeparatorChar) + extension);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        return path;
    }

    /// <summary>
    /// An output counts as fresh only when it exists and is at least as new as the newest input. A
    /// missing file is never fresh.
    /// </summary>
    bool IsFresh(string path)
    {
        return File.Exists(path) && File.GetLastWriteTimeUtc(path) >= _inputsTime;
    }

    int ParseInt(string s)
    {
        int v;
        if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) Fail("not a whole number: " + s);
        return v;
    }

    float ParseFloat(string s)
    {
        float v;
        if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) Fail("not a number: " + s);
        return v;
    }

    /// <summary>
    /// Example: "32x16" gives W 32 and H 16. "0x4" fails as empty, and "32" fails because it has no
    /// 'x'.
    /// </summary>
    Size ParseSize(string s)
    {
        string[] p = s.Split('x');
        if (p.Length != 2) Fail("a size is written WIDTHxHEIGHT, not " + s);
        Size size = new Size { W = ParseInt(p[0]), H = ParseInt(p[1]) };
        if (size.W < 1 || size.H < 1) Fail("empty size " + s);
        return size;
    }

    /// <summary>
    /// Accepts a named colour, "#RRGGBB", or "#RRGGBBAA". The alpha form passes through Rgb's
    /// premultiplication; for example, "#ff800080" gives R 128, G 64, B 0, A 128.
    /// </summary>
    Rgb ParseColour(string s)
    {
        switch (s)
        {
            case "white": return new Rgb(255, 255, 255);
            case "black": return new Rgb(0, 0, 0);
            case "sky": return new Rgb(150, 200, 235);
            case "teal": return new Rgb(40, 170, 165);
            case "red": return new Rgb(215, 60, 55);
            case "grey": return new Rgb(140, 145, 150);
            case "brown": return new Rgb(150, 100, 55);
            case "gold": return new Rgb(230, 185, 40);
            case "orange": return new Rgb(245, 140, 30);
            case "green": return new Rgb(90, 170, 70);
            case "blue": return new Rgb(60, 110, 210);
            case "purple": return new Rgb(140, 80, 180);
            case "pink": return new Rgb(235, 140, 180);
        }
        if (s.Length == 7 && s[0] == '#')
        {
            int v;
            if (int.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
                return new Rgb((v >> 16) & 255, (v >> 8) & 255, v & 255);
        }
        if (s.Length == 9 && s[0] == '#')
        {
            uint v;
            if (uint.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
                return new Rgb((int)(v >> 24), (int)(v >> 16) & 255, (int)(v >> 8) & 255, (int)v & 255);
        }
        Fail("unknown colour " + s);
        return default(Rgb);
    }

    // A comment starts with '#' at the start of a line or after a blank, followed by a blank ("#ff8000" is a colour).
    static string StripComment(string line)
    {
        for (int i = 0; i < line.Length; i++)
        {
            // At index 0, a '#' always starts a comment. Elsewhere it needs a blank before and a
            // blank or the line end after, so "4x4 #ff8000" keeps its colour while "4x4 # note"
            // loses the note.
            if (line[i] == '#' && (i == 0 || char.IsWhiteSpace(line[i - 1])) && (i + 1 == line.Length || char.IsWhiteSpace(line[i + 1]) || i == 0))
            {
                return line.Substring(0, i);
            }
        }
        return line;
    }

    // Name{A-D}, Name{01-06}, Name{ABCE}, Name{x,y,z}, nested: every combination, left to right.
    List<string> Expand(string pattern)
    {
        List<string> result = new List<string>();
        // Only the first top-level brace group is handled here. The text after its closing brace
        // is expanded again recursively, so "A{1-2}{x,y}" gives A1x, A1y, A2x, A2y.
        int open = pattern.IndexOf('{');
        if (open < 0)
        {
            result.Add(pattern);
            return result;
        }
        int close = -1, depth = 0;
        List<int> commas = new List<int>();
        // Scans from the first '{' to its matching '}', recording only the commas at depth 1. This
        // lets inner groups keep their own commas.
        for (int i = open; i < pattern.Length && close < 0; i++)
        {
            if (pattern[i] == '{') depth++;
            else if (pattern[i] == '}' && --depth == 0) close = i;
            else if (pattern[i] == ',' && depth == 1) commas.Add(i);
        }
        if (close < 0) Fail("unclosed { in " + pattern);
        string head = pattern.Substring(0, open);
        string body = pattern.Substring(open + 1, close - open - 1);
        List<string> choices = new List<string>();
        // Comma lists and bodies containing another group are split at the recorded commas, with
        // close added as the last end. Each piece is expanded on its own, so "{a,b{1-2}}" gives a,
        // b1 and b2.
        if (commas.Count > 0 || body.Contains("{"))
        {
            int start = open + 1;
            commas.Add(close);
            foreach (int comma in commas)
            {
                choices.AddRange(Expand(pattern.Substring(start, comma - start)));
                start = comma + 1;
            }
        }
        else if (body.Length >= 3 && body.Contains("-"))
        {
            string[] ends = body.Split('-');
            if (ends.Length != 2) Fail("bad range {" + body + "}");
            // A letter range with single-letter ends counts by character, so "A-D" gives A, B, C
            // and D. Anything else must be two whole numbers.
            if (ends[0].Length == 1 && ends[1].Length == 1 && char.IsLetter(ends[0][0]))
            {
                for (char c = ends[0][0]; c <= ends[1][0]; c++) choices.Add(c.ToString());
            }
            else
            {
                int from = ParseInt(ends[0]), to = ParseInt(ends[1]);
                // Numbers are padded to the width of the first end. "01-06" gives 01 to 06, while
                // "8-12" gives 8, 9, 10, 11 and 12 unpadded.
                for (int n = from; n <= to; n++) choices.Add(n.ToString(CultureInfo.InvariantCulture).PadLeft(ends[0].Length, '0'));
            }
        }
        else
        {
            foreach (char c in body) choices.Add(c.ToString());   // {ABCE}: each letter
        }
        // The result multiplies out: each choice is followed by every expansion of the rest,
        // keeping choices in order.
        foreach (string choice in choices)
        {
            foreach (string rest in Expand(pattern.Substring(close + 1)))
            {
                result.Add(head + choice + rest);
            }
        }
        return result;
    }

    // ---- colours ----

    static Rgb ColourFromName(string name)
    {
        // The same name always gives the same colour. The hash mixes each character of the
        // normalised name, so "a\b" and "a/b" match.
        uint h = 2166136261;
        foreach (char c in Normalise(name))
        {
            h ^= c;
            h *= 16777619;
        }
        // Muted mid tones: the game's texts (White, Wheat, LightBlue) stay readable on them, and they stand apart
        // from the dark menu backgrounds and the bright gerbils, planks and chests of the sprite sheet.
        double hue = (h % 360u) / 60.0;
        double s = 0.35 + ((h >> 9) % 20u) / 100.0, v = 0.45 + ((h >> 17) % 15u) / 100.0;
        // The hue, from 0 to 359 and divided by 60, picks one of six sectors of the standard
        // HSV-to-RGB conversion. Saturation comes from bits above 9 and lies between 0.35 and
        // 0.54; value comes from bits above 17 and lies between 0.45 and 0.59.
        int sector = (int)Math.Floor(hue) % 6;
        double f = hue - Math.Floor(hue);
        double p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
        double r, g, b;
        switch (sector)
        {
            case 0: r = v; g = t; b = p; break;
            case 1: r = q; g = v; b = p; break;
            case 2: r = p; g = v; b = t; break;
            case 3: r = p; g = q; b = v; break;
            case 4: r = t; g = p; b = v; break;
            default: r = v; g = p; b = q; break;
        }
        return new Rgb((int)(r * 255), (int)(g * 255), (int)(b * 255));
    }

    /// <summary>
    /// Scales the already premultiplied channels to 55% and leaves alpha as it is. For example, R
    /// 200 becomes 110.
    /// </summary>
    static Rgb Darker(Rgb c)
    {
        Rgb d = c;
        d.R = (byte)(c.R * 55 / 100); d.G = (byte)(c.G * 55 / 100); d.B = (byte)(c.B * 55 / 100);
        return d;
    }

    static byte[] Flat(int width, int height, Rgb c)
    {
        byte[] rgba = new byte[width * height * 4];
        for (int i = 0; i < rgba.Length; i += 4)
        {
            rgba[i] = c.R; rgba[i + 1] = c.G; rgba[i + 2] = c.B; rgba[i + 3] = c.A;
        }
        return rgba;
    }

    // A round blot fading to transparent at its edge (premultiplied), for particles: a square one would show its corners.
    static byte[] Disc(int width, int height, Rgb c)
    {
        byte[] rgba = new byte[width * height * 4];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // The pixel centre is mapped to -1..1 on each axis, and coverage falls linearly to
                // zero at distance 1. In a 4x4 disc, pixel (1,1) has dx = dy = -0.25 and f about
                // 0.65, while corner (0,0) lies beyond 1 and gets f 0.
                float dx = (x + 0.5f) / width * 2 - 1, dy = (y + 0.5f) / height * 2 - 1;
                float f = Math.Max(0f, 1f - (float)Math.Sqrt(dx * dx + dy * dy));
                int i = (y * width + x) * 4;
                // All four channels are scaled by f, which keeps the premultiplied form and turns
                // the edge transparent rather than dark.
                rgba[i] = (byte)(c.R * f); rgba[i + 1] = (byte)(c.G * f); rgba[i + 2] = (byte)(c.B * f); rgba[i + 3] = (byte)(c.A * f);
            }
        }
        return rgba;
    }

    static byte[] Outlined(int width, int height, Rgb c)
    {
        byte[] rgba = Flat(width, height, c);
        // Textures smaller than 8 pixels on either side stay flat, without an outline.
        if (width >= 8 && height >= 8) Frame(rgba, width, 0, 0, width, height, Darker(c));
        return rgba;
    }

    static void Fill(byte[] rgba, int stride, int x0, int y0, int w, int h, Rgb c)
    {
        for (int y = y0; y < y0 + h; y++)
        {
            for (int x = x0; x < x0 + w; x++)
            {
                int i = (y * stride + x) * 4;
                rgba[i] = c.R; rgba[i + 1] = c.G; rgba[i + 2] = c.B; rgba[i + 3] = c.A;
            }
        }
    }

    static void Frame(byte[] rgba, int stride, int x0, int y0, int w, int h, Rgb c)
    {
        // The border is at most 2 pixels thick and a quarter of the shorter side. A frame smaller
        // than 4 pixels on either side therefore gets no border at all.
        int t = Math.Min(2, Math.Min(w, h) / 4);
        Fill(rgba, stride, x0, y0, w, t, c);
        Fill(rgba, stride, x0, y0 + h - t, w, t, c);
        Fill(rgba, stride, x0, y0, t, h, c);
        Fill(rgba, stride, x0 + w - t, y0, t, h, c);
    }

    // ---- xnb writing ----

    static void Write7(BinaryWriter w, int value)
    {
        // Writes 7 bits per byte, low bits first, with the top bit set on every byte except the
        // last. For example, 300 becomes 0xAC 0x02. Read7 undoes this.
        uint v = (uint)value;
        while (v >= 0x80)
        {
            w.Write((byte)(v | 0x80));
            v >>= 7;
        }
        w.Write((byte)v);
    }

    void WriteXnb(string path, string[] readers, Action<BinaryWriter> writeRoot)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter w = new BinaryWriter(ms, new UTF8Encoding(false), true))
            {
                // The first six bytes are the magic, the platform, the version and the flags. The
                // size field takes offset 6, so the reader list starts at offset 10, which
                // AddAdvance relies on.
                w.Write((byte)'X'); w.Write((byte)'N'); w.Write((byte)'B');
                w.Write((byte)'d');     // DesktopGL
                w.Write((byte)5);       // format version
                w.Write((byte)0);       // flags: not compressed, not HiDef
                w.Write(0u);            // file size, set below
                // Reader names are written by BinaryWriter as length-prefixed strings. Type ids
                // used later are 1-based indices into this list.
                Write7(w, readers.Length);
                foreach (string reader in readers)
                {
                    w.Write(reader);
                    w.Write(0);         // reader version
                }
                Write7(w, 0);           // shared resources
                Write7(w, 1);           // the root object is read by the first reader
                writeRoot(w);
                w.Flush();
                // The whole file is built in memory first, so the final length is known and can be
                // patched into the size field. The writer leaves the stream open so that
                // ms.ToArray still works afterwards.
                ms.Position = 6;
                w.Write((uint)ms.Length);
            }
            File.WriteAllBytes(path, ms.ToArray());
        }
        WrittenCount++;
    }

    static void WriteTexture(BinaryWriter w, int width, int height, byte[] rgba)
    {
        w.Write(0);                 // SurfaceFormat.Color
        w.Write((uint)width);
        w.Write((uint)height);
        w.Write(1u);                // mip levels
        // The byte count must equal width*height*4, which holds for every buffer made by Flat,
        // Disc, Outlined and WriteSheet.
        w.Write((uint)rgba.Length);
        w.Write(rgba);
    }

    static void WriteSilentSound(BinaryWriter w, int ms)
    {
        const int rate = 22050;
        // The sound is 16-bit mono at 22050 Hz. For example, 100 ms gives 2205 samples, or 4410
        // zero bytes; a duration of 0 still gives one sample.
        int samples = Math.Max(1, rate * ms / 1000);
        w.Write(18);                // WAVEFORMATEX size
        w.Write((ushort)1);         // PCM
        w.Write((ushort)1);         // mono
        w.Write(rate);
        w.Write(rate * 2);          // bytes per second
        w.Write((ushort)2);         // block align
        w.Write((ushort)16);        // bits per sample
        w.Write((ushort)0);         // no extra bytes
        w.Write(samples * 2);
        w.Write(new byte[samples * 2]);
        w.Write(0);                 // loop start
        w.Write(samples);           // loop length
        w.Write(ms);                // duration
    }

    // Tangents as MonoGame's Curve.ComputeTangents gives them (Smooth, or Linear when asked).
    static void WriteCurve(BinaryWriter w, List<float[]> keys, bool linear)
    {
        w.Write(0);                 // PreLoop: CurveLoopType.Constant
        w.Write(0);                 // PostLoop: CurveLoopType.Constant
        w.Write(keys.Count);
        for (int i = 0; i < keys.Count; i++)
        {
            float p = keys[i][0], v = keys[i][1];
            // At either end of the list, the missing neighbour is replaced by the key itself. This
            // gives the first key an incoming tangent of 0 and the last key an outgoing tangent of
            // 0.
            float p0 = p, v0 = v, p1 = p, v1 = v;
            if (i > 0) { p0 = keys[i - 1][0]; v0 = keys[i - 1][1]; }
            if (i < keys.Count - 1) { p1 = keys[i + 1][0]; v1 = keys[i + 1][1]; }
            float tangentIn, tangentOut;
            if (linear)
            {
                tangentIn = v - v0;
                tangentOut = v1 - v;
            }
            else
            {
                float pn = p1 - p0;
                // The difference between the neighbours is split in proportion to the position
                // gaps. For keys (0,0), (1,2) and (3,4), the middle key gets tangentIn 4*1/3 ≈
                // 1.33 and tangentOut 4*2/3 ≈ 2.67. A single key has pn 0 and gets 0 for both.
                tangentIn = Math.Abs(pn) < float.Epsilon ? 0 : (v1 - v0) * ((p - p0) / pn);
                tangentOut = Math.Abs(pn) < float.Epsilon ? 0 : (v1 - v0) * ((p1 - p) / pn);
            }
            w.Write(p);
            w.Write(v);
            w.Write(tangentIn);
            w.Write(tangentOut);
            w.Write(0);             // CurveContinuity.Smooth
        }
    }

    // ---- sprite sheets ----

    void WriteSheet(Sheet sheet)
    {
        // Each region is as large as its largest frame; regions are laid out in rows, in list order.
        const int gap = 2;
        // Places regions left to right with a 2-pixel gap and wraps to a new row when a region
        // would pass the right edge. For example, in a 64-wide sheet, regions 30, 30 and 10 wide
        // land at x = 0, 32, and then 0 on the next row.
        int x = 0, y = 0, rowHeight = 0;
        foreach (Region region in sheet.Regions)
        {
            foreach (KeyValuePair<string, Size> frame in region.Frames)
            {
                region.Width = Math.Max(region.Width, frame.Value.W);
                region.Height = Math.Max(region.Height, frame.Value.H);
            }
            // Regions without frames take no space and are not drawn.
            if (region.Frames.Count == 0) continue;
            // A region that starts a row is never wrapped. If it is wider than the sheet, the room
            // check below fails.
            if (x > 0 && x + region.Width > sheet.Width)
            {
                x = 0;
                y += rowHeight + gap;
                rowHeight = 0;
            }
            region.X = x;
            region.Y = y;
            if (x + region.Width > sheet.Width || y + region.Height > sheet.Height)
            {
                Fail("sheet " + sheet.Name + " (" + sheet.Width + "x" + sheet.Height + ") has no room left for region " + region.Name);
            }
            x += region.Width + gap;
            rowHeight = Math.Max(rowHeight, region.Height);
            foreach (KeyValuePair<string, Size> frame in region.Frames)
            {
                // Every frame gets the region's top-left corner and its own size, so frames of one
                // region overlap in the texture.
                sheet.Frames.Add(new KeyValuePair<string, Rectangle>(frame.Key, new Rectangle { X = region.X, Y = region.Y, W = frame.Value.W, H = frame.Value.H }));
            }
        }

        string path = AssetPath(sheet.Name, ".xnb");
        // The layout runs before this check on purpose. It fills sheet.Frames and validates the
        // room in the sheet even when the file is fresh and is not rewritten.
        if (IsFresh(path)) return;

        byte[] rgba = new byte[sheet.Width * sheet.Height * 4];
        // All fills of a region come before its outlines, so a larger frame's fill cannot paint
        // over a smaller frame's outline.
        foreach (Region region in sheet.Regions)
        {
            foreach (KeyValuePair<string, Size> frame in region.Frames)
            {
                Fill(rgba, sheet.Width, region.X, region.Y, frame.Value.W, frame.Value.H, region.Color);
            }
            foreach (KeyValuePair<string, Size> frame in region.Frames)
            {
                Frame(rgba, sheet.Width, region.X, region.Y, frame.Value.W, frame.Value.H, Darker(region.Color));
            }
        }

        // The sheet's own reader, the first in the list, reads the root. The texture is written
        // inline with type id 2, followed by the frame count and each frame's name and rectangle,
        // in region order and then frame order.
        WriteXnb(path, new[] { "SpriteSheetRuntime.SpriteSheetReader, Stubs", "Microsoft.Xna.Framework.Content.Texture2DReader" }, w =>
        {
            Write7(w, 2);           // the texture, an inline object read by the second reader
            WriteTexture(w, sheet.Width, sheet.Height, rgba);
            w.Write(sheet.Frames.Count);
            foreach (KeyValuePair<string, Rectangle> frame in sheet.Frames)
            {
                w.Write(frame.Key);
                w.Write(frame.Value.X);
                w.Write(frame.Value.Y);
                w.Write(frame.Value.W);
                w.Write(frame.Value.H);
            }
        });
    }

    // ---- fonts ----

    void CopyFonts(Dictionary<string, float> fontAdvance)
    {
        if (string.IsNullOrEmpty(BuiltFontsDir) || !Directory.Exists(BuiltFontsDir)) return;
        foreach (string source in Directory.GetFiles(BuiltFontsDir, "*.xnb", SearchOption.AllDirectories))
        {
            // Strips the folder and its separator, so "Fonts/Menu.xnb" below BuiltFontsDir becomes
            // the asset name "Fonts/Menu". The name is normalised to match the keys of
            // fontAdvance.
            string relative = source.Substring(BuiltFontsDir.TrimEnd('/', '\\').Length + 1);
            string name = Normalise(relative.Substring(0, relative.Length - 4));
            string target = AssetPath(name, ".xnb");
            // A copied font must be newer than both its built source and the list inputs. A change
            // in either, including a new fontadvance value, copies it again.
            if (File.Exists(target) && File.GetLastWriteTimeUtc(target) >= File.GetLastWriteTimeUtc(source) && File.GetLastWriteTimeUtc(target) >= _inputsTime) continue;
            byte[] data = File.ReadAllBytes(source);
            float advance;
            // An advance of 0, or a font with no fontadvance line, gives an unchanged byte copy.
            if (fontAdvance.TryGetValue(name, out advance) && advance != 0)
            {
                AddAdvance(data, advance, name);
            }
            File.WriteAllBytes(target, data);
            WrittenCount++;
        }
    }

    // Adds 'advance' pixels to the right bearing of every glyph of a SpriteFont .xnb built by mgcb
    // (uncompressed; readers: SpriteFont, Texture2D, List<Rectangle>, Rectangle, List<char>, char, List<Vector3>, Vector3).
    void AddAdvance(byte[] data, float advance, string name)
    {
        // Rejects files with the wrong magic or with either of the top two flag bits set, which
        // the message treats as compression.
        if (data[0] != 'X' || data[1] != 'N' || data[2] != 'B' || (data[5] & 0xC0) != 0) Fail("font " + name + " is not an uncompressed .xnb");
        // The MemoryStream wraps data itself, so the writes below change the caller's array in
        // place before it is saved.
        using (MemoryStream ms = new MemoryStream(data))
        using (BinaryReader r = new BinaryReader(ms, new UTF8Encoding(false)))
        {
            // Skips the header that WriteXnb's layout also uses. Then it skips the reader list,
            // the shared-resource count and the root type id.
            ms.Position = 10;
            int readerCount = Read7(r);
            for (int i = 0; i < readerCount; i++) { r.ReadString(); r.ReadInt32(); }
            Read7(r);                                   // shared resources
            Read7(r);                                   // SpriteFontReader
            Read7(r);                                   // Texture2DReader
            r.ReadInt32();                              // format
            r.ReadUInt32(); r.ReadUInt32();             // size
            uint levels = r.ReadUInt32();
            // Each mip level is a byte count followed by that many bytes of pixels.
            for (uint l = 0; l < levels; l++)
            {
                uint bytes = r.ReadUInt32();
                ms.Position += bytes;
            }
            // Each list starts with a type id and a count, followed by 16 bytes per rectangle.
            for (int list = 0; list < 2; list++)        // glyph bounds, cropping
            {
                Read7(r);
                int rectangles = r.ReadInt32();
                ms.Position += rectangles * 16L;
            }
            Read7(r);                                   // characters
            int chars = r.ReadInt32();
            // Characters are read one by one rather than skipped. Their UTF-8 encoding may take
            // more than one byte each.
            for (int c = 0; c < chars; c++) r.ReadChar();
            r.ReadInt32();                              // line spacing
            r.ReadSingle();                             // spacing
            Read7(r);                                   // kerning
            int count = r.ReadInt32();
            // The kerning list must have one entry per character. Anything else means the layout
            // differs from what this method expects.
            if (count != chars) Fail("font " + name + ": unexpected layout");
            using (BinaryWriter w = new BinaryWriter(ms, new UTF8Encoding(false), true))
            {
                for (int k = 0; k < count; k++)
                {
                    // Each kerning entry holds three floats. The first two are skipped, and the
                    // third, the right bearing, is read and then overwritten at the same position.
                    ms.Position += 8;                   // left bearing, width
                    long at = ms.Position;
                    float right = r.ReadSingle();
                    ms.Position = at;
                    w.Write(right + advance);
                }
            }
        }
    }

    static int Read7(BinaryReader r)
    {
        // Accumulates 7 bits per byte, low bits first, until a byte without the top bit set.
        int result = 0, shift = 0;
        byte b;
        do
        {
            b = r.ReadByte();
            result |= (b & 0x7F) << shift;
            shift += 7;
        } while ((b & 0x80) != 0);
        return result;
    }
}
