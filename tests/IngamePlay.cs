// Plays a puzzle as a player would: opens it as Main or a chapter does, and taps, drags and
// touches its cells at their places on the screen, found from the board's own bounds.
using System.Linq;
using Host;
using UnityEngine;

namespace Tests
{
    class Puzzle
    {
        public readonly GameHost game;
        public int N => Answer.GetLength(0);

        /// <summary>
        /// Ingame.Start waits a frame before it reads ImageKey, GridIndex and PrevSceneName, so
        /// they are set in that frame, as Main's list or a chapter's tile sets them before the load.
        /// </summary>
        public Puzzle(int key, string prev = "Main", int grid = 0, string category = "10", params (string key, int value)[] prefs)
        {
            game = Play.Start("Ingame");
            var gm = GameManager.Instance;
            (gm.ImageKey, gm.GridIndex, gm.PrevSceneName, gm.Category) = (key, grid, prev, category);
            foreach (var pref in prefs) PlayerPrefs.SetInt(pref.key, pref.value);
            game.Run("wait 0.1");
        }

        /// <summary>The puzzle that the game has just loaded, as a card or a tile opens it.</summary>
        public Puzzle(GameHost game)
        {
            this.game = game;
            game.Run("wait 0.1");
        }

        /// <summary>The picture's board read from the image containers: true where a cell is filled.</summary>
        public bool[,] Answer
        {
            get
            {
                var gm = GameManager.Instance;
                var info = (gm.PrevSceneName == "Main" ? ImageInfoManager.Instance.normalImageInfoContainer : ImageInfoManager.Instance.bigImageInfoContainer)[gm.ImageKey];
                int n = info.size, cols = (int)info.gridByCellCount.x;
                var px = info.sprite.texture.GetPixels(gm.GridIndex % cols * n, info.height - (gm.GridIndex / cols + 1) * n, n, n);
                var answer = new bool[n, n];
                for (int i = 0; i < px.Length; i++) answer[i % n, i / n] = px[i].a != 0 && px[i] != (Color)info.blankColorValue;
                return answer;
            }
        }

        public SpriteRenderer Tiles => game.Find("Board/Tiles").GetComponent<SpriteRenderer>();

        /// <summary>The world centre of cell (x, y), y = 0 the bottom row.</summary>
        public Vector2 World(int x, int y)
        {
            var b = Tiles.bounds;
            float d = b.size.x / N;
            return new Vector2(b.min.x + d * (x + 0.5f), b.min.y + d * (y + 0.5f));
        }

        public Vector2 Screen(int x, int y) => Camera.main.WorldToScreenPoint(World(x, y));

        public void Mouse(string action, int x, int y) { var w = World(x, y); game.Mouse(action, w.x, w.y, true); }

        public void Tap(int x, int y) { Mouse("down", x, y); Mouse("up", x, y); }

        /// <summary>Press, move to the end cell (the first move starts the line, the next one sets its axis), release.</summary>
        public void Drag(int x0, int y0, int x1, int y1) { Mouse("down", x0, y0); Mouse("move", x1, y1); Mouse("move", x1, y1); Mouse("up", x1, y1); }

        /// <summary>Presses a key of the pad (ControlPad/Left .. Down, CheckAndXToggles/CheckToggle or XToggle) for a moment.</summary>
        public void Press(string key, float hold = 0)
        {
            var w = game.Find("Canvas/Bottom/" + key).transform.position;
            game.Mouse("down", w.x, w.y, true);
            game.Wait(hold);
            game.Mouse("up", w.x, w.y, true);
        }

        public void Touch(string phase, int x, int y) => game.Touch(phase, Screen(x, y));

        /// <summary>Paints every run of the picture, row by row.</summary>
        public void Solve()
        {
            var a = Answer;
            for (int y = 0; y < N; y++)
                for (int x = 0; x < N; x++)
                {
                    if (!a[x, y] || (x > 0 && a[x - 1, y])) continue;
                    int end = x;
                    while (end + 1 < N && a[end + 1, y]) end++;
                    if (end == x) Tap(x, y); else Drag(x, y, end, y);
                }
        }

        /// <summary>The saved state of cell (x, y) (0 empty, 1 filled, 2 X, 3 wrong fill), from the board's save.</summary>
        public int Saved(string saveKey, int x, int y) => PlayerPrefs.GetString(saveKey)[x * N + y] - '0';

        /// <summary>The saved states of row y, left to right.</summary>
        public string Row(string saveKey, int y) => string.Concat(Enumerable.Range(0, N).Select(x => Saved(saveKey, x, y)));

        /// <summary>The saved states of column x, bottom up.</summary>
        public string Column(string saveKey, int x) => PlayerPrefs.GetString(saveKey).Substring(x * N, N);

        /// <summary>The colour at the middle of cell (x, y) on the board's texture.</summary>
        public Color Pixel(int x, int y) => Tiles.sprite.texture.GetPixel(x * 30 + 15, y * 30 + 15);

        /// <summary>The clue texts of the rows (bottom up) or the columns (left to right).</summary>
        public string[] Clues(string tags) => game.Find(tags).transform.children.Select(t => t.GetChild(0).GetComponent<TextMesh>().text).ToArray();

        public string Text(string path) => game.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }
}
