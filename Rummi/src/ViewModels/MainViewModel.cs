/*
 * Holds the main screen's view model: it creates the persisted settings, loads the saved game,
 * exposes the menu and game commands and pushes stats to the start tile. The constructor only sets
 * up settings that need nothing else, while InitAsync must run afterwards to create the
 * computer-player names, load the game, bind the settings that touch the game or sound, and create
 * the commands. Commands move the shared Game between its Menu and Play states, and OnNewGame
 * rebuilds the player list before starting a game. UpdateTile reads the current level's stats and
 * sends one tile notification.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NotificationsExtensions.TileContent;
using Newtonsoft.Json;
using ReflectionIT.Universal.Helpers;
using ReflectionIT.Windows8.Helpers;
using Rummi.Models;
using Rummi.Models.Json;
using Rummi.Models.Stats;
using Rummi.Helpers;
using Rummi.Views.Flyouts;
using Windows.ApplicationModel;
using Windows.ApplicationModel.DataTransfer;
using Windows.Data.Xml.Dom;
using Windows.Storage;
using Windows.System;
using Windows.UI.Notifications;
using Windows.UI.Popups;
using ReflectionIT.Windows8.Helpers.Contracts;

namespace Rummi.ViewModels
{
  class MainViewModel : ObservableObject
  {
    public MainViewModel()
    {
      // In the designer no settings are created, so every SettingValue property stays null there.
      if (DesignMode.DesignModeEnabled)
        return;

      // Device-specific preferences go to LocalSettings and follow-the-user ones such as
      // ShowEllipseInStone to RoamingSettings; the name of each property is its storage key.
      this.RightControls = new SettingValue<bool>(
        ApplicationData.Current.LocalSettings, nameof(this.RightControls), true);

      this.ShowYourTurn = new SettingValue<bool>(
        ApplicationData.Current.LocalSettings, nameof(this.ShowYourTurn), false);

      this.ShowEllipseInStone = new SettingValue<bool>(
        ApplicationData.Current.RoamingSettings, nameof(this.ShowEllipseInStone), true);

      this.BackgroundImageIndex = new SettingValue<int>(
        ApplicationData.Current.LocalSettings, nameof(this.BackgroundImageIndex), 0);

      this.NumberOfComputerOpponents = new SettingValue<int>(
        ApplicationData.Current.LocalSettings, nameof(this.NumberOfComputerOpponents), 0);

      this.AnimationSpeed = new SettingValue<int>(
        ApplicationData.Current.LocalSettings, nameof(this.AnimationSpeed), 1);

      this.StoneSize = new SettingValue<int>(
        ApplicationData.Current.LocalSettings, nameof(this.StoneSize), 1);
    }

    public Game Game { get; set; }
    public ICommand ShareCommand { get; private set; }
    public ICommand NewGameCommand { get; private set; }
    public ICommand ResumeCommand { get; private set; }
    public ICommand StartLevelCommand { get; private set; }
    public ICommand ShowMenuCommand { get; private set; }
    public ICommand ReviewCommand { get; private set; }
    public ICommand StatsCommand { get; private set; }
    public ICommand RulesCommand { get; private set; }
    public ICommand MuteUnmuteCommand { get; private set; }
    public ICommand SupportCommand { get; private set; }

    public SettingValue<bool> PlaySounds { get; private set; }
    public SettingValue<bool> RightControls { get; private set; }
    public SettingValue<bool> ShowYourTurn { get; private set; }
    public SettingValue<bool> ShowEllipseInStone { get; private set; }
    public SettingValue<int> BackgroundImageIndex { get; private set; }
    public SettingValue<int> NumberOfComputerOpponents { get; private set; }
    public SettingValue<string>[] ComputerPlayerNames { get; private set; }
    public SettingValue<int> AnimationSpeed { get; private set; }
    public SettingValue<double> SoundVolume { get; private set; }
    public SettingValue<int> StoneSize { get; private set; }
    public SettingValue<DefaultSort> DefaultSort { get; private set; }

    public async Task InitAsync()
    {
      // The names are created before the game is loaded because the game's deserializer below
      // receives this array to name its computer players.
      this.ComputerPlayerNames = new[] {
          new SettingValue<string>(ApplicationData.Current.RoamingSettings, "CPU1", "CPU1", (s) => {
             // Each change callback renames this slot in the Easy, Medium and Hard stats and in
             // the live game, and swallows any exception, for example when the stats are not
             // loaded yet.
             try {
                Models.Stats.Stats.Current.Value.Easy.ComputerPlayer1Scores.PlayerName = s;
                Models.Stats.Stats.Current.Value.Medium.ComputerPlayer1Scores.PlayerName = s;
                Models.Stats.Stats.Current.Value.Hard.ComputerPlayer1Scores.PlayerName = s;
                if (this.Game != null)
                {
                    // The opponent is matched by its position among computer players, so CPU1 is
                    // the first ComputerPlayer in ComputerOpponents, not the first opponent.
                    var cp1 = this.Game.ComputerOpponents.OfType<ComputerPlayer>().ElementAtOrDefault(0);
                    if (cp1 != null)
                        cp1.Name = s;
                }
                }catch { }
            }),
          new SettingValue<string>(ApplicationData.Current.RoamingSettings, "CPU2", "CPU2", (s) => {
                try {
                    Models.Stats.Stats.Current.Value.Easy.ComputerPlayer2Scores.PlayerName = s;
                    Models.Stats.Stats.Current.Value.Medium.ComputerPlayer2Scores.PlayerName = s;
                    Models.Stats.Stats.Current.Value.Hard.ComputerPlayer2Scores.PlayerName = s;
                    if (this.Game != null)
                    {
                        // Index 1 is the second ComputerPlayer among the opponents, matching the
                        // second name slot.
                        var cp2 = this.Game.ComputerOpponents.OfType<ComputerPlayer>().ElementAtOrDefault(1);
                        if (cp2 != null)
                            cp2.Name = s;
                    }
                    
                }catch { }
            }),
          new SettingValue<string>(ApplicationData.Current.RoamingSettings, "CPU3", "CPU3", (s) => {
            try {
                Models.Stats.Stats.Current.Value.Easy.ComputerPlayer3Scores.PlayerName = s;
                Models.Stats.Stats.Current.Value.Medium.ComputerPlayer3Scores.PlayerName = s;
                Models.Stats.Stats.Current.Value.Hard.ComputerPlayer3Scores.PlayerName = s;
                if (this.Game != null)
                {
                    var cp3 = this.Game.ComputerOpponents.OfType<ComputerPlayer>().ElementAtOrDefault(2);
                    if (cp3 != null)
                        cp3.Name = s;
                }
                } catch { }
            })
        };

      // The game is kept as JSON through the JsonGame shape in the roaming folder; when no saved
      // file exists the Lazy factory supplies a fresh Game.
      Game.Current = await StorageFileSettingValue<Game>.CreateAndLoadAsync(ApplicationData.Current.RoamingFolder, "CurrentGameX.json.txt"
        , new Lazy<Game>(() => new Game()), (game) => JsonConvert.SerializeObject(new JsonGame(game)),
        json => new Game(JsonConvert.DeserializeObject<JsonGame>(json as string), this.ComputerPlayerNames));

      this.Game = Game.Current.Value;
      // A loaded game always opens at the menu, even if it was saved mid-play, so the player
      // resumes it explicitly.
      this.Game.Status = Models.GameState.Menu;

      // The sort is stored as its int value and cast back on load; the callback writes into
      // this.Game, so this must follow the assignment of Game above.
      this.DefaultSort = new SettingValue<DefaultSort>(ApplicationData.Current.RoamingSettings, nameof(this.DefaultSort),
        new Lazy<DefaultSort>(() => Models.DefaultSort.LastUsed), (d) => this.Game.DefaultSort = d, d => (int)d, d => (DefaultSort)d);

      this.PlaySounds = new SettingValue<bool>(ApplicationData.Current.LocalSettings, nameof(this.PlaySounds), true,
        (b) => {
          // Muting is the inverse of PlaySounds, so false sets IsMuted to true.
          SoundHelper.IsMuted = !b;
          // NewGameCommand is assigned only at the end of InitAsync, so this test keeps the click
          // sound from playing for any callback that happens before the commands exist.
          if (this.Game != null && this.NewGameCommand != null)
          {
            SoundHelper.PlayWave(Sounds.ButtonClick);
          };

        });

      this.SoundVolume = new SettingValue<double>(ApplicationData.Current.LocalSettings,
        nameof(this.SoundVolume), 80, value => SoundHelper.Volume = value);

      // New Game can run only while a game is being played, so it is disabled from the menu, where
      // StartLevelCommand is used instead.
      this.NewGameCommand = new RelayCommand(this.OnNewGame, () => this.Game.Status == GameState.Play);
      this.ResumeCommand = new RelayCommand(this.OnResume);
      this.ShowMenuCommand = new RelayCommand(this.OnShowMenu);
      this.StartLevelCommand = new RelayCommand<string>(this.OnStartLevel);
      this.ReviewCommand = new RelayCommand(OnReview);
      this.StatsCommand = new RelayCommand(OnStats);
      this.RulesCommand = new RelayCommand(() => RulesFlyout.Current.ShowIndependent());
      this.MuteUnmuteCommand = new RelayCommand(() => this.PlaySounds.Value = !this.PlaySounds.Value);
      this.SupportCommand = new RelayCommand(OnSupport);
      this.ShareCommand = new RelayCommand(OnShare);
    }


    private void OnShare()
    {
      try
      {
        // Any exception from opening the share pane is swallowed, so the command does nothing when
        // sharing cannot start.
        DataTransferManager.ShowShareUI();
      }
      catch { }
    }
    private void OnSupport()
    {
      try
      {
        Launcher.LaunchUriAsync(new Uri("mailto:support@gamesupport.example?subject=Rummi for Windows 8"));
      }
      catch { }
    }

    private void OnStats()
    {
      StatsFlyout.Current.ShowIndependent();
    }

    public Stats Stats
    {
      // Reads the shared stats instance on every access rather than holding its own copy.
      get { return Stats.Current.Value; }
    }

    private void OnShowMenu()
    {
      this.Game.Status = GameState.Menu;
    }

    private void OnResume()
    {
      this.Game.Status = GameState.Play;

      // Clears any drag left over from before the menu was shown.
      this.Game.IsDragging = false;

      // A computer player's turn is continued by running it, while a human player is only marked
      // active and waits for input.
      if (!(this.Game.ActivePlayer is HumanPlayer))
        this.Game.ActivePlayer.Execute();
      else
        this.Game.ActivePlayer.IsActive = true;
    }

    private async void OnReview()
    {
      await ReviewHelper.Value.ReviewAsync();
    }

    private void OnStartLevel(string levelName)
    {
      // If the name does not parse, level keeps the default value of GameLevel and that level is
      // started.
      Enum.TryParse<GameLevel>(levelName, out var level);
      this.Game.Level = level;

      this.OnNewGame();
    }

    private void OnNewGame()
    {
      // Status goes to Menu while the players are rebuilt and returns to Play only after Start.
      this.Game.Status = GameState.Menu;
      ReviewHelper.Value.AskForReviewAfter("Rummi", 4, false);
      SoundHelper.PlayWave(Sounds.NewGame);

      try
      {
        // A restart is tracked only when sets are on the table, as Finished or Aborted depending
        // on whether the game had ended.
        if (this.Game.VisualSets.Any())
        {
          App.TrackEvent("Restarts/" + (this.Game.IsFinished ? "Finished" : "Aborted"));
        }
      }
      catch { }

      // Removing from the end down to index 1 keeps the first player and drops every other one.
      for (var i = this.Game.Players.Count - 1; i > 0; i--)
        this.Game.Players.RemoveAt(i);

      // The loop is inclusive, so it adds one more computer player than the setting value: 0 adds
      // one player named from CPU1, and 2 adds three named from CPU1 to CPU3.
      for (var i = 0; i <= this.NumberOfComputerOpponents.Value; i++)
        this.Game.Players.Add(new ComputerPlayer(ComputerPlayerNames[i], this.Game));

      this.Game.Start();

      this.Game.Status = GameState.Play;
    }

    internal void UpdateTile()
    {
      // Stats are looked up for the level currently selected in the game.
      var levelScore = this.Stats.Levels[this.Game.Level];
      var wideTileContent = TileContentFactory.CreateTileWidePeekImage02();
      var squareTileContent = TileContentFactory.CreateTileSquarePeekImageAndText01();
      // The square template is attached to the wide one, so the single XML sent below carries both
      // tile sizes.
      wideTileContent.SquareContent = squareTileContent;

      wideTileContent.TextHeading.Text = $"Rummi Stats: {this.Game.Level}";
      wideTileContent.TextBody1.Text = $"Cumulative Score: {levelScore.YourScores.Total}";
      wideTileContent.TextBody2.Text = $"Games Won: {levelScore.YourScores.GamesWon}";
      wideTileContent.TextBody3.Text = $"Games Lost: {levelScore.YourScores.GamesLost}";
      wideTileContent.Image.Src = "ms-appx:///Assets/Tiles/WideLogo.png";
      wideTileContent.Image.Alt = "Rummi";
      wideTileContent.Branding = TileBranding.None;

      squareTileContent.TextHeading.Text = $"{this.Game.Level}";
      squareTileContent.TextBody1.Text = $"Score: {levelScore.YourScores.Total}";
      // The square tile reuses the wide tile's won and lost lines, so both sizes show the same
      // counts.
      squareTileContent.TextBody2.Text = wideTileContent.TextBody2.Text;
      squareTileContent.TextBody3.Text = wideTileContent.TextBody3.Text;
      squareTileContent.Image.Src = "ms-appx:///Assets/Tiles/Logo.png";
      squareTileContent.Image.Alt = "Rummi";

      var xmlDoc = new XmlDocument();
      // The template's ToString output is parsed into the XmlDocument that TileNotification
      // requires.
      xmlDoc.LoadXml(wideTileContent.ToString());

      // send the notification to the app's tile.
      var tileNotification = new TileNotification(xmlDoc);
      TileUpdateManager.CreateTileUpdaterForApplication().Update(tileNotification);
    }
  }
}
