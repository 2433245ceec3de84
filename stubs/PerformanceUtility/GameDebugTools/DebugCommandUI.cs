// Stands in for the PerformanceUtility.GameDebugTools debug console; the real library is not available here.
// Written from the game's calls: IDebugCommandHost (RegisterCommand, UnregisterCommand, ExecuteCommand, Echo) and
// Focused (InputState.cs). A plain console: Tab opens and closes it over the game; a typed line runs on Enter (first
// word the command, the rest its arguments); the last lines of its log are drawn with the debug font.
// Built-in commands: "cls" clears the log, "help" lists the commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PerformanceUtility.GameDebugTools
{
    /// <summary>
    /// Keeps a table of named commands and a log capped at MaxLines lines. Update reads only newly
    /// pressed keys: Tab opens or closes the console, and while it is open, keys edit the input
    /// line and Enter hands the line to ExecuteCommand. ExecuteCommand echoes the line, splits it
    /// into words and calls the callback registered for the first word. Draw shows the log and
    /// prompt only while Focused and a debug font exists.
    /// </summary>
    public class DebugCommandUI : DrawableGameComponent, IDebugCommandHost
    {
        private const string Prompt = "> ";
        private const int MaxLines = 20;
        private const int Margin = 16;
        private const int Padding = 8;

        private class CommandInfo
        {
            public string Description;
            public DebugCommandExecute Callback;
        }

        private readonly DebugManager _debugManager;
        private readonly Dictionary<string, CommandInfo> _commands = new Dictionary<string, CommandInfo>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _lines = new List<string>();
        private readonly StringBuilder _input = new StringBuilder();
        private KeyboardState _previousKeyboardState;
        private SpriteFont _fontOfCharacters;
        private HashSet<char> _fontCharacters;

        public DebugCommandUI(Game game, DebugManager debugManager)
            : base(game)
        {
            _debugManager = debugManager;
            // drawn over everything else
            DrawOrder = int.MaxValue;

            // Only cls and help are built in here; the GameDebugTools sample console also
            // registers an echo command.
            RegisterCommand("cls", "Clear the console", (host, command, arguments) => _lines.Clear());
            RegisterCommand("help", "List the commands", CommandExecuteHelp);
        }

        /// <summary>True while the console is open and takes the keyboard.</summary>
        public bool Focused { get; private set; }

        #region IDebugCommandHost

        public void RegisterCommand(string command, string description, DebugCommandExecute callback)
        {
            _commands[command] = new CommandInfo { Description = description, Callback = callback };
        }

        public void UnregisterCommand(string command)
        {
            _commands.Remove(command);
        }

        public void ExecuteCommand(string command)
        {
            Echo(Prompt + command);
            string[] words = (command ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            string name = words[0];
            CommandInfo info;
            if (!_commands.TryGetValue(name, out info))
            {
                Echo("Unknown command \"" + name + "\" (type help for the list)");
                return;
            }
            List<string> arguments = words.Skip(1).ToList();
            info.Callback(this, name, arguments);
        }

        public void Echo(string text)
        {
            foreach (string line in (text ?? string.Empty).Split('\n'))
            {
                _lines.Add(line.TrimEnd('\r'));
            }
            if (_lines.Count > MaxLines)
            {
                _lines.RemoveRange(0, _lines.Count - MaxLines);
            }
        }

        #endregion

        private void CommandExecuteHelp(IDebugCommandHost host, string command, IList<string> arguments)
        {
            Echo("Commands:");
            foreach (KeyValuePair<string, CommandInfo> pair in _commands.OrderBy(p => p.Key, StringComparer.OrdinalIgnoreCase))
            {
                Echo("  " + pair.Key.PadRight(8) + pair.Value.Description);
            }
        }

        #region Update & Draw

        public override void Update(GameTime gameTime)
        {
            KeyboardState keyboardState = Keyboard.GetState();
            bool shift = keyboardState.IsKeyDown(Keys.LeftShift) || keyboardState.IsKeyDown(Keys.RightShift);
            // Only Tab, Enter, Backspace and typed characters are handled, with no command
            // history; the sample console also steps through earlier commands with the Up and Down
            // keys.
            foreach (Keys key in keyboardState.GetPressedKeys())
            {
                if (_previousKeyboardState.IsKeyDown(key))
                {
                    continue;
                }
                if (key == Keys.Tab)
                {
                    Focused = !Focused;
                    _input.Clear();
                }
                else if (!Focused)
                {
                    continue;
                }
                else if (key == Keys.Enter)
                {
                    string line = _input.ToString();
                    _input.Clear();
                    ExecuteCommand(line);
                }
                else if (key == Keys.Back)
                {
                    if (_input.Length > 0)
                    {
                        _input.Length--;
                    }
                }
                else
                {
                    char? c = KeyToChar(key, shift);
                    if (c.HasValue)
                    {
                        _input.Append(c.Value);
                    }
                }
            }
            _previousKeyboardState = keyboardState;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteFont font = _debugManager.DebugFont;
            if (!Focused || font == null)
            {
                return;
            }
            SpriteBatch spriteBatch = _debugManager.SpriteBatch;
            int lineSpacing = font.LineSpacing;
            Rectangle area = new Rectangle(
                Margin,
                Margin,
                GraphicsDevice.Viewport.Width - 2 * Margin,
                (MaxLines + 1) * lineSpacing + 2 * Padding);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(_debugManager.WhiteTexture, area, new Color(0, 0, 0, 200));
            Vector2 position = new Vector2(area.X + Padding, area.Y + Padding);
            foreach (string line in _lines)
            {
                spriteBatch.DrawString(font, Drawable(font, line), position, Color.White);
                position.Y += lineSpacing;
            }
            position.Y = area.Bottom - Padding - lineSpacing;
            spriteBatch.DrawString(font, Drawable(font, Prompt + _input + "_"), position, Color.Yellow);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>The text with every character the font cannot draw replaced by '?' (or the font's default).</summary>
        private string Drawable(SpriteFont font, string text)
        {
            if (font.DefaultCharacter.HasValue)
            {
                return text;
            }
            if (_fontOfCharacters != font)
            {
                _fontOfCharacters = font;
                _fontCharacters = new HashSet<char>(font.Characters);
            }
            char replacement = _fontCharacters.Contains('?') ? '?' : ' ';
            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                result.Append(_fontCharacters.Contains(c) || c == ' ' ? c : replacement);
            }
            return result.ToString();
        }

        #endregion

        /// <summary>The character a key types (US layout), or null for keys that type none.</summary>
        private static char? KeyToChar(Keys key, bool shift)
        {
            if (key >= Keys.A && key <= Keys.Z)
            {
                char letter = (char)('a' + (key - Keys.A));
                return shift ? char.ToUpperInvariant(letter) : letter;
            }
            if (key >= Keys.D0 && key <= Keys.D9)
            {
                int digit = key - Keys.D0;
                return shift ? ")!@#$%^&*("[digit] : (char)('0' + digit);
            }
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
            {
                return (char)('0' + (key - Keys.NumPad0));
            }
            switch (key)
            {
                case Keys.Space: return ' ';
                case Keys.OemMinus: return shift ? '_' : '-';
                case Keys.OemPlus: return shift ? '+' : '=';
                case Keys.OemComma: return shift ? '<' : ',';
                case Keys.OemPeriod: return shift ? '>' : '.';
                case Keys.OemQuestion: return shift ? '?' : '/';
                case Keys.OemSemicolon: return shift ? ':' : ';';
                case Keys.OemQuotes: return shift ? '"' : '\'';
                case Keys.OemOpenBrackets: return shift ? '{' : '[';
                case Keys.OemCloseBrackets: return shift ? '}' : ']';
                case Keys.OemPipe: return shift ? '|' : '\\';
                case Keys.OemBackslash: return shift ? '|' : '\\';
                case Keys.OemTilde: return shift ? '~' : '`';
                case Keys.Add: return '+';
                case Keys.Subtract: return '-';
                case Keys.Multiply: return '*';
                case Keys.Divide: return '/';
                case Keys.Decimal: return '.';
                default: return null;
            }
        }
    }
}
