/*
 * Keeps win/loss statistics per game level in roaming settings, serialized as JSON. Stats holds
 * one LevelScore per GameLevel. Update finds the finished game's level and lets LevelScore add
 * each player's result to the PlayerScore for that seat, then saves. LevelScore.OnReset, reached
 * through ResetCommand, swaps in fresh zeroed scores that keep the names, raises change
 * notifications and saves. The shortcut properties, the command and PlayerName are marked
 * JsonIgnore, so only the level and the counters are written.
 */
using Newtonsoft.Json;
using ReflectionIT.Universal.Helpers;
using ReflectionIT.Windows8.Helpers;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Windows.Storage;

namespace Rummi.Models.Stats
{
    class Stats
    {
        /// <summary>
        /// Single shared instance stored under the key "Stats5"; the lambdas convert it to and from
        /// a JSON string, and the Lazy factory builds an empty Stats with all three levels.
        /// </summary>
        public static readonly SettingValue<Stats> Current = new SettingValue<Stats>(ApplicationData.Current.RoamingSettings,
            "Stats5", new Lazy<Stats>(() => new Stats()),
            null, s => JsonConvert.SerializeObject(s), json => JsonConvert.DeserializeObject<Stats>(json.ToString()));

        public Dictionary<GameLevel, LevelScore> Levels { get; set; }

        public Stats()
        {
            // Pre-filling all three levels lets the Easy/Medium/Hard shortcuts and Update index
            // directly; a level with no entry would throw KeyNotFoundException.
            Levels = new Dictionary<GameLevel, LevelScore>
                {
                    {GameLevel.Easy, new LevelScore { Level = GameLevel.Easy}},
                    {GameLevel.Medium, new LevelScore { Level = GameLevel.Medium}},
                    {GameLevel.Hard, new LevelScore { Level = GameLevel.Hard}},
                };
        }

        [JsonIgnore]
        public LevelScore Easy { get { return Levels[GameLevel.Easy]; } }
        [JsonIgnore]
        public LevelScore Medium { get { return Levels[GameLevel.Medium]; } }
        [JsonIgnore]
        public LevelScore Hard { get { return Levels[GameLevel.Hard]; } }

        public void Update(Game game)
        {
            var levelscore = Levels[game.Level];
            levelscore.Update(game);
            // Saves whatever Current holds, so this only persists changes when called on that
            // shared instance.
            Current.Save();
        }
    }

    class LevelScore : ObservableObject
    {
        public GameLevel Level { get; set; }

        [JsonIgnore]
        public ICommand ResetCommand { get; set; }

        public PlayerScore YourScores { get; set; }
        public PlayerScore ComputerPlayer1Scores { get; set; }
        public PlayerScore ComputerPlayer2Scores { get; set; }
        public PlayerScore ComputerPlayer3Scores { get; set; }

        public LevelScore()
            : this("You", "CPU 1", "CPU 2", "CPU 3") { }

        public LevelScore(string yourName, string cpu1, string cpu2, string cpu3)
        {
            YourScores = new PlayerScore(yourName);
            ComputerPlayer1Scores = new PlayerScore(cpu1);
            ComputerPlayer2Scores = new PlayerScore(cpu2);
            ComputerPlayer3Scores = new PlayerScore(cpu3);

            ResetCommand = new RelayCommand(OnReset);
        }

        /// <summary>
        /// Builds a throwaway LevelScore just to get four zeroed PlayerScore objects with the same
        /// names. Notify is needed because these properties raise no change events themselves.
        /// </summary>
        public void OnReset()
        {
            LevelScore ls = new LevelScore(YourScores.PlayerName,
                ComputerPlayer1Scores.PlayerName,
                ComputerPlayer2Scores.PlayerName,
                ComputerPlayer3Scores.PlayerName);

            YourScores = ls.YourScores;
            ComputerPlayer1Scores = ls.ComputerPlayer1Scores;
            ComputerPlayer2Scores = ls.ComputerPlayer2Scores;
            ComputerPlayer3Scores = ls.ComputerPlayer3Scores;

            Notify();
            Stats.Current.Save();
        }

        /// <summary>
        /// Seat 0 is always credited to "You" and seat 1 to CPU 1, so at least two players are
        /// expected. Seats 2 and 3 are counted only when the game has them.
        /// </summary>
        internal void Update(Game game)
        {
            YourScores.Update(game.Players[0]);
            ComputerPlayer1Scores.Update(game.Players[1]);
            if (game.Players.Count > 2)
            {
                ComputerPlayer2Scores.Update(game.Players[2]);
                if (game.Players.Count > 3)
                {
                    ComputerPlayer3Scores.Update(game.Players[3]);
                }
            }
            Notify();
        }

        private void Notify()
        {
            OnPropertyChanged(() => YourScores);
            OnPropertyChanged(() => ComputerPlayer1Scores);
            OnPropertyChanged(() => ComputerPlayer2Scores);
            OnPropertyChanged(() => ComputerPlayer3Scores);
        }
    }

    class PlayerScore : ObservableObject
    {
        public PlayerScore() { }
        public PlayerScore(string name)
        {
            PlayerName = name;
        }

        private string _playerName;

        public int Total { get; set; }
        public int GamesWon { get; set; }
        public int GamesLost { get; set; }
        [JsonIgnore]
        public string PlayerName
        {
            get { return _playerName; }
            set
            {
                if (_playerName != value)
                {
                    _playerName = value;
                    OnPropertyChanged(() => PlayerName);
                }
            }
        }
        [JsonIgnore]
        public int GamesPlayed { get { return GamesWon + GamesLost; } }

        /// <summary>
        /// Score is nullable and .Value throws when it is null, so every player must be scored
        /// first. A score of 0 counts as a win; for example, -12 lowers Total by 12 and adds a
        /// loss.
        /// </summary>
        internal void Update(Player player)
        {
            Total += player.Score.Value;
            if (player.Score.Value >= 0)
                GamesWon++;
            else
                GamesLost++;
        }
    }
}
