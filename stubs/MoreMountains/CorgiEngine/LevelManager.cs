// Stand-in for the Corgi Engine LevelManager (the scene's players, level time and bounds, level loading).
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MoreMountains.CorgiEngine
{
    public partial class LevelManager : Singleton<LevelManager>
    {
        public Bounds LevelBounds = new Bounds(Vector3.zero, Vector3.one * 10000f);
        public float DamageModifier = 1f;
        public float LevelTime;
        public string CurrentLevel;
        protected List<Character> _players = new List<Character>();

        /// The scene's living player characters, gathered again when none are left.
        public List<Character> Players
        {
            get
            {
                _players.RemoveAll(player => player == null);
                if (_players.Count == 0)
                {
                    foreach (Character character in FindObjectsOfType<Character>())
                        if (character.CharacterType == Character.CharacterTypes.Player) _players.Add(character);
                }
                return _players;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            CurrentLevel = SceneManager.GetActiveScene().name;
        }

        protected virtual void Update()
        {
            LevelTime += Time.deltaTime;
        }

        /// Loads the named scene (through the loading screen manager).
        public virtual void GotoLevel(string levelName)
        {
            LoadingSceneManager.LoadScene(levelName);
        }

        public virtual void FreezeCharacters()
        {
            foreach (Character player in Players) player.Freeze();
        }

        public virtual void UnFreezeCharacters()
        {
            foreach (Character player in Players) player.UnFreeze();
        }
    }
}
