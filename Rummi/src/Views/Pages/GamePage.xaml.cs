/*
 * Runs the game screen: it connects the page to the view model's Game when state loads and
 * disconnects it when state is saved. Pointer gestures on single stones and on board sets become
 * rack or board drops on the human player. A computer player's moves are replayed as one
 * storyboard, after which that player is asked to execute again. _dragStone, _dragSet and
 * Game.IsDragging together let only one drag run at a time. The board grid's column and row counts
 * come from the panel area and the stone size setting. Transition collections are emptied before a
 * drop and refilled on the dispatcher shortly after, so RepositionThemeTransition does not animate
 * the drop itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ReflectionIT.Windows8.Helpers;
using Rummi.Events;
using Rummi.Helpers;
using Rummi.Models;
using Rummi.ViewModels;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Navigation;

namespace Rummi.Views.Pages
{
	public sealed partial class GamePage : Page
	{
		/// <summary>
		/// Product id used both for the purchase and for the license check in ResizeViewPort.
		/// </summary>
		public const string PlayWithNoAds = "PlayWithNoAds";

		/// <summary>
		/// OnNavigatedTo and OnNavigatedFrom forward to it, and backButton_Click goes back through
		/// it.
		/// </summary>
		private ReflectionIT.Windows8.Helpers.NavigationHelper navigationHelper;
		/// <summary>
		/// Stone being dragged. It is non-null from an accepted Stone_PointerPressed until the
		/// release, and while set it blocks any new stone or set drag.
		/// </summary>
		private Stone _dragStone;
		private VisualSet _dragSet;
		/// <summary>
		/// Pointer position in window coordinates when the stone drag started; each move translates
		/// the stone by its offset from this point.
		/// </summary>
		private Point _orgPoint;
		private Grid _grid;
		/// <summary>
		/// Ever-increasing z-index counter, so the element picked or animated last is drawn above
		/// all earlier ones.
		/// </summary>
		private int _zindex;
		private Point _orgPointSet;
		/// <summary>
		/// ChildrenTransitions of the board grid, captured in Canvas_Loaded.
		/// </summary>
		private TransitionCollection _transitionCollection;
		/// <summary>
		/// Computer move animation that is playing, or null, so SaveState and
		/// startCtrl_StartLevelClicked can stop it.
		/// </summary>
		private Storyboard _storyboardComputerAnimation;

		public GamePage()
		{
			this.InitializeComponent();
			this.navigationHelper = new ReflectionIT.Windows8.Helpers.NavigationHelper(this);
			this.navigationHelper.LoadState += navigationHelper_LoadState;
			this.navigationHelper.SaveState += navigationHelper_SaveState;
			this.ViewModel = ((App)Application.Current).ViewModel;
			this.DataContext = this.ViewModel;
			this.SizeChanged += Page_SizeChanged;
			this.Spelbord.SizeChanged += Bord_SizeChanged;
			this.KeyDown += GamePage_KeyDown;
		}

		public ReflectionIT.Windows8.Helpers.NavigationHelper NavigationHelper
		{
			get
			{
				return this.navigationHelper;
			}
		}

		/// <summary>
		/// Waits Game.Delay, then marks only the active player as active. A human gets the
		/// your-turn storyboard if that setting is on; a computer gets Execute, whose moves come
		/// back through player_Move. The sender must be the Game.
		/// </summary>
		async void Game_NextPlayer(object sender, EventArgs e)
		{
			await Task.Delay(Game.Delay);

			var game = sender as Game;
			foreach (var p in game.Players)
			{
				p.IsActive = false;
			}
			var player = game.ActivePlayer;
			player.IsActive = true;
			if (player is HumanPlayer)
			{
				if (ViewModel.ShowYourTurn.Value)
					this.StoryboardYourTurn.Begin();
			}
			else if (player is ComputerPlayer)
			{
				// The computer's moves arrive through its Move event; player_Move calls Execute
				// again while this player is still active.
				player.Execute();

			}
		}

		private void Bord_SizeChanged(object sender, Windows.UI.Xaml.SizeChangedEventArgs e)
		{
			// Skipped until Canvas_Loaded has captured the board grid, which does its own first
			// resize.
			if (null != this._grid)
			{
				this.ResizeViewPort();
			}
		}

		void Page_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The page height is split into 8.5 shares plus one per opponent, capped at 140 px.
			// Example: 2 opponents at 900 px gives 900/10.5 ≈ 86 px; at 1800 px, 171 is capped to
			// 140.
			var playerCount = 8.5 + ViewModel.Game.Opponents.Count();
			if (ActualHeight > 0)
			{
				rowRack.Height = new GridLength(Math.Min(140, ActualHeight / playerCount), GridUnitType.Pixel);
			}
		}

		async void navigationHelper_LoadState(object sender, LoadStateEventArgs e)
		{
			ViewModel.Game.NextPlayer += Game_NextPlayer;
			ViewModel.Game.ExtraSizeChanged += Game_ExtraSizeChanged;
			ViewModel.Game.Players.CollectionChanged += Players_CollectionChanged;
			// Covers computer players already in the game; players added later are hooked up by
			// Players_CollectionChanged.
			foreach (var p in ViewModel.Game.Players.OfType<ComputerPlayer>())
			{
				p.Move += player_Move;
			}

			this.ResizeViewPort();
			this.ViewModel.StoneSize.OnValueChanged = (v) => this.ResizeViewPort();
			// The built name must match a state in the page's LeftRightStates group.
			VisualStateManager.GoToState(this, string.Format("Right{0}", ViewModel.RightControls.Value), false);
			// After a fixed 500 ms pause, the game repairs overlapping sets across the whole
			// board.
			await Task.Delay(500);
			ViewModel.Game.FixOverlap();
		}

		void Game_ExtraSizeChanged(object sender, EventArgs e)
		{
			// Rebuilds the grid against the current Game.Columns and Game.Rows.
			this.ResetGrid();
		}

		private void navigationHelper_SaveState(object sender, SaveStateEventArgs e)
		{
			var vm = this.ViewModel;
			// Clearing IsDragging here keeps a drag cut off by navigation from blocking presses
			// and keys when the page comes back.
			vm.Game.IsDragging = false;
			vm.Game.NextPlayer -= Game_NextPlayer;
			vm.Game.ExtraSizeChanged -= Game_ExtraSizeChanged;
			vm.Game.Players.CollectionChanged -= Players_CollectionChanged;
			foreach (var p in ViewModel.Game.Players.OfType<ComputerPlayer>())
			{
				p.Move -= player_Move;
			}
			this.ViewModel.StoneSize.OnValueChanged = null;
			if (this._storyboardComputerAnimation != null)
			{
				if (this._storyboardComputerAnimation.GetCurrentState() == ClockState.Active)
				{
					this._storyboardComputerAnimation.Stop();
				}
			}

		}

		private void Players_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Keeps Move subscriptions in step with computer players added or removed while the
			// page is shown.
			if (e.NewItems != null)
				foreach (var p in e.NewItems.OfType<ComputerPlayer>())
				{
					p.Move += player_Move;
				}
			if (e.OldItems != null)
				foreach (var p in e.OldItems.OfType<ComputerPlayer>())
				{
					p.Move -= player_Move;
				}
		}

		/// <summary>
		/// Builds one storyboard that plays the moves one after another: each stone is put at its
		/// start offset (TransformX/Y) and eased back to zero. In the finally block, overlaps are
		/// repaired, moved stones leave RackStones2, and Execute is called again if this player is
		/// still active. A computer turn is therefore a loop of Move events until the active player
		/// changes.
		/// </summary>
		async void player_Move(object sender, ComputerMoveEventArgs e)
		{
			await Task.Delay(20);
			this._storyboardComputerAnimation = new Storyboard();
			TimeSpan ts1 = TimeSpan.Zero;
			var vm = ViewModel;
			var player = sender as ComputerPlayer;
			// Gap between moves: AnimationSpeed 2 gives 240 ms, 1 gives 180 ms, anything else 120
			// ms.
			var ts2 = TimeSpan.FromMilliseconds(vm.AnimationSpeed.Value == (int)AnimationSpeed.Slow ? 240 : vm.AnimationSpeed.Value == (int)AnimationSpeed.Normal ? 180 : 120);
			try
			{
				foreach (var item in e.Movements)
				{
					Windows.UI.Xaml.UIElement visualSet = null;
					// Raises the set's container, then the stone's container, above everything. A
					// failed lookup is ignored so the animation still runs.
					try
					{
						visualSet = this.Spelbord.ContainerFromItem(item.Stone.VisualSet) as Windows.UI.Xaml.UIElement;
						Canvas.SetZIndex(visualSet, ++this._zindex);
						var itemsControlLet = visualSet.FindVisualChild<ItemsControl>();
						if (itemsControlLet != null)
						{
							visualSet = itemsControlLet.ContainerFromItem(item.Stone) as Windows.UI.Xaml.UIElement;
							if (visualSet != null)
							{
								Canvas.SetZIndex(visualSet, ++this._zindex);
							}
						}
					}
					catch
					{ }
					FrameworkElement rect;
					// Stone.Grid is set by Stone_Loaded once the stone's element exists; this
					// polls every 10 ms until then.
					while ((rect = item.Stone.Grid) == null)
					{
						await Task.Delay(10);
					}
					// A stone coming from the rack stays collapsed until its move's start time,
					// when a discrete keyframe shows it. When that keyframe completes, the stone
					// leaves RackStones2.
					if (item is AddStoneFromRackMove)
					{
						rect.Visibility = Visibility.Collapsed;
						var workaround = new ObjectAnimationUsingKeyFrames();
						workaround.KeyFrames.Add(new DiscreteObjectKeyFrame()
						{
							Value = Visibility.Visible,
							KeyTime = ts1
						});
						workaround.Completed += (ss, ee) =>
						{
							player.RackStones2.Remove(item.Stone);
						};
						Storyboard.SetTargetProperty(workaround, "(UIElement.Visibility)");
						Storyboard.SetTarget(workaround, rect);
						this._storyboardComputerAnimation.Children.Add(workaround);
					}
					var tt = rect.RenderTransform as CompositeTransform;

					tt.TranslateX = item.TransformX;
					tt.TranslateY = item.TransformY;

					// Duration is the offset distance in pixels taken as milliseconds, at least
					// msMin, divided by msFactor. Example: offset (300,400) has distance 500;
					// speed 0 gives max(500,500)/1.5 ≈ 333 ms, speed 2 gives max(1000,500)/1.1 ≈
					// 909 ms.
					var msMin = 1000;
					var msFactor = 1.1;
					if (vm.AnimationSpeed.Value == (int)AnimationSpeed.Fast)
					{
						msMin = 500;
						msFactor = 1.5;
					}
					if (vm.AnimationSpeed.Value == (int)AnimationSpeed.Normal)
					{
						msMin = 750;
						msFactor = 1.3;
					}
					var ms = Math.Max(msMin, Math.Sqrt(Math.Pow(item.TransformX, 2) + Math.Pow(item.TransformY, 2)));

					var ts3 = TimeSpan.FromMilliseconds(ms / msFactor);

					var xAnim = new DoubleAnimation()
					{
						EasingFunction = new CubicEase() { EasingMode = EasingMode.EaseInOut },
						To = 0,
						BeginTime = ts1,
						Duration = ts3
					};
					Storyboard.SetTargetProperty(xAnim, "(CompositeTransform.TranslateX)");
					Storyboard.SetTarget(xAnim, tt);
					this._storyboardComputerAnimation.Children.Add(xAnim);

					var yAnim = new DoubleAnimation()
					{
						EasingFunction = new CubicEase() { EasingMode = EasingMode.EaseInOut },
						To = 0,
						BeginTime = ts1,
						Duration = ts3
					};
					Storyboard.SetTargetProperty(yAnim, "(CompositeTransform.TranslateY)");
					Storyboard.SetTarget(yAnim, tt);
					this._storyboardComputerAnimation.Children.Add(yAnim);
					// This opacity animation serves as a timer: it ends 200 ms before the move and
					// plays the drop sound on completion. The shortest ts3 is 500/1.5 ≈ 333 ms, so
					// its duration stays at least 133 ms.
					if (!SoundHelper.IsMuted)
					{
						var opacityAnim = new DoubleAnimation()
						{
							To = 1,
							BeginTime = ts1,
							Duration = ts3.Subtract(TimeSpan.FromMilliseconds(200))
						};
						Storyboard.SetTargetProperty(opacityAnim, "(FrameworkElement.Opacity)");
						Storyboard.SetTarget(opacityAnim, rect);
						this._storyboardComputerAnimation.Children.Add(opacityAnim);
						opacityAnim.Completed += (ss, ee) => SoundHelper.PlayWave(Sounds.DropStone);
					}
					// The next move starts after this move plus the gap. Example: a 909 ms move
					// with a 240 ms gap makes the next one begin at 1149 ms.
					ts1 = ts1.Add(ts3).Add(TimeSpan.FromMilliseconds(ts2.TotalMilliseconds));
				}
				// ts1 now ends with one gap after the last move. Speeds 2 and 1 add Game.Delay or
				// half of it; speed 0 keeps the storyboard's natural length.
				if (vm.AnimationSpeed.Value == (int)AnimationSpeed.Slow)
					this._storyboardComputerAnimation.Duration = ts1.Add(TimeSpan.FromMilliseconds(Game.Delay));
				if (vm.AnimationSpeed.Value == (int)AnimationSpeed.Normal)
					this._storyboardComputerAnimation.Duration = ts1.Add(TimeSpan.FromMilliseconds(Game.Delay / 2));
				// Awaits completion; any failure is swallowed and the finally block always runs.
				await this._storyboardComputerAnimation.BeginAsync();
			}
			catch { }
			finally
			{
				this._storyboardComputerAnimation = null;
				foreach (var m in e.Movements)
					vm.Game.FixOverlap(m.Stone.VisualSet);
				// Rack stones are removed here as well, so they leave RackStones2 even when the
				// storyboard was stopped or failed before its keyframes completed.
				foreach (var m in e.Movements.OfType<AddStoneFromRackMove>())
				{
					player.RackStones2.Remove(m.Stone);
				}
				// Also drops any rack stone that already sits in a board set; ToArray takes a
				// snapshot so removing while iterating is allowed.
				foreach (var stone in player.RackStones2.Where(s => s.VisualSet != null).ToArray())
					player.RackStones2.Remove(stone);
				// The loop continues only while this same computer player is active; otherwise the
				// next turn is driven by Game_NextPlayer.
				if (vm.Game.ActivePlayer is ComputerPlayer && vm.Game.ActivePlayer == player)
				{
					vm.Game.Trace("Player.Execute");
					player.Execute();
				}
			}
		}


		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			this.navigationHelper.OnNavigatedTo(e);
		}

		protected override void OnNavigatedFrom(NavigationEventArgs e)
		{
			this.navigationHelper.OnNavigatedFrom(e);
		}


		/// <summary>
		/// Every handler reads game state through this, so it must be set before LoadState runs.
		/// </summary>
		private MainViewModel ViewModel { get; set; }

		/// <summary>
		/// Starts a stone drag only when a human may act and no other drag, execution or finished
		/// game is in the way. The panels' z-order is raised so the dragged stone draws above the
		/// other panel.
		/// </summary>
		private void Stone_PointerPressed(object sender, PointerRoutedEventArgs e)
		{
			var vm = this.ViewModel;
			if (vm.Game.ActivePlayer is ComputerPlayer || vm.Game.IsFinished || this._dragSet != null || this._dragStone != null || vm.Game.HumanPlayer.IsExecuting || vm.Game.IsDragging)
			{
				return;
			}

			var fe = sender as FrameworkElement;
			this._dragStone = fe.DataContext as Stone;
			this._orgPoint = e.GetCurrentPoint(null).Position;
			// Before ActivePlayer.IsStarted, a stone whose Set is non-null cannot be picked up.
			if (!vm.Game.ActivePlayer.IsStarted && this._dragStone.Set != null)
			{
				this._dragStone = null;
				return;
			}
			if (this._dragStone.VisualSet != null)
			{
				// Board stone: the board panel goes above the rack, then the set's container and
				// the stone's container get fresh z-indexes; panelButtons stays at 2, above both.
				Canvas.SetZIndex(this.Spelbord, 1);
				var container = this.Spelbord.ContainerFromItem(this._dragStone.VisualSet) as Windows.UI.Xaml.UIElement;
				if (container != null)
				{
					Canvas.SetZIndex(this.Spelbord, 1);
					Canvas.SetZIndex(this.panelGame, 1);
					Canvas.SetZIndex(this.panelRack, 0);
					Canvas.SetZIndex(container, ++this._zindex);
					Canvas.SetZIndex(this.panelButtons, 2);
					var itemsControlLet = container.FindVisualChild<ItemsControl>();
					container = itemsControlLet.ContainerFromItem(this._dragStone) as Windows.UI.Xaml.UIElement;
					if (container != null)
					{
						Canvas.SetZIndex(container, ++this._zindex);
					}
					SoundHelper.PlayWave(Sounds.PickStone);
				}
			}
			else if (vm.Game.ActivePlayer.RackStones.Contains(this._dragStone))
			{
				// Rack stone: the z-order is the reverse, so the rack panel draws above the board.
				Canvas.SetZIndex(this.panelGame, 0);
				Canvas.SetZIndex(this.Spelbord, 0);
				Canvas.SetZIndex(this.panelRack, 1);
				Canvas.SetZIndex(this.Bordje, 1);
				Canvas.SetZIndex(this.panelButtons, 2);
				var container = this.Bordje.ContainerFromItem(this._dragStone) as Windows.UI.Xaml.UIElement;
				if (container != null)
				{
					Canvas.SetZIndex(container, ++this._zindex);
				}
				SoundHelper.PlayWave(Sounds.PickStone);
			}
			else
			{
				// A stone neither on the board nor in the active rack, such as one shown for
				// another player, starts no drag.
				this._dragStone = null;
				return;
			}
			// Capture keeps PointerMoved and PointerReleased coming to this element once the
			// pointer leaves it. Opacity 0.9 marks the drag and is reset on release.
			fe.CapturePointer(e.Pointer);
			fe.Opacity = .9;
			vm.Game.IsDragging = true;
		}

		private void Stone_PointerMoved(object sender, PointerRoutedEventArgs e)
		{
			var fe = sender as FrameworkElement;
			// Only the element that holds the one capture and shows the dragged stone moves.
			if (fe.PointerCaptures != null && fe.PointerCaptures.Count == 1 &&
				this._dragStone != null && fe.DataContext == this._dragStone)
			{
				double scale;
				if (this._dragStone.VisualSet == null)
				{
					scale = this.CalculateScaleRack();
				}
				else
				{
					scale = this.CalculateScale();
				}
				var tt = fe.RenderTransform as CompositeTransform;
				var point = e.GetCurrentPoint(null).Position;

				// The offset is current minus start, scaled. Example: start (100,200), pointer at
				// (160,150), scale 0.9 gives (54,−45).
				tt.TranslateX = -(this._orgPoint.X - point.X) * scale;
				tt.TranslateY = -(this._orgPoint.Y - point.Y) * scale;
			}
		}

		/// <summary>
		/// Also wired to PointerCanceled and PointerCaptureLost, so one drag can call this several
		/// times. IsDragging is cleared before the capture is released, so the re-entrant
		/// CaptureLost call returns early.
		/// </summary>
		private async void Stone_PointerReleased(object sender, PointerRoutedEventArgs e)
		{
			try
			{
				var r = sender as FrameworkElement;
				r.Opacity = 1;
				var vm = this.ViewModel;
				var ds = this._dragStone;
				if (r == null || !vm.Game.IsDragging || ds == null)
					return;
				try
				{
					var tt = r.RenderTransform as CompositeTransform;
					if (tt == null || this._dragStone == null || r.DataContext != this._dragStone)
						return;

					Transition[] tc = null;

					vm.Game.IsDragging = false;
					var point = e.GetCurrentPoint(this._grid);
					var pointStone = e.GetCurrentPoint(r);
					// Measured against the rack's parent: a positive Y means the stone was
					// released below that panel's top edge, that is, over the rack.
					var pointRack = e.GetCurrentPoint(this.Bordje.Parent as Windows.UI.Xaml.UIElement);


					if (pointRack.Position.Y > 0)
					{
						// A stone whose Set is non-null dropped over the rack is not moved; the
						// reset below puts it back in place.
						if (this._dragStone.Set == null)
						{
							Transition[] rackTrans = null;
							if (null != this.rackTransitionCollection)
							{
								rackTrans = this.rackTransitionCollection.ToArray();
								this.rackTransitionCollection.Clear();
							}

							// A rack stone is repositioned by its drag offset, truncated to whole
							// pixels; a board stone goes back to the rack at the release point.
							// The cast holds because presses are refused while a ComputerPlayer is
							// active.
							if (this._dragStone.VisualSet == null)
							{
								(vm.Game.ActivePlayer as HumanPlayer).MoveStoneOnRack(this._dragStone, (int)tt.TranslateX, (int)tt.TranslateY);
							}
							else
							{
								(vm.Game.ActivePlayer as HumanPlayer).DropStoneBackToRack(this._dragStone, pointRack.Position);
							}
							this.ResetRackTransitions(rackTrans);

						}
					}
					else
					{
						if (this._transitionCollection != null)
						{
							// Board drop: transitions are held in tc, and DropStoneOnBoard gets
							// the release point in both the board grid and the stone element.
							tc = this._transitionCollection.ToArray();
							this._transitionCollection.Clear();
						}
						(vm.Game.ActivePlayer as HumanPlayer).DropStoneOnBoard(this._dragStone,
							point.Position,
							pointStone.Position,
							null);
					}
					SoundHelper.PlayWave(Sounds.DropStone);

					// Clearing the transform lets the element show at its layout position, which
					// now reflects the updated model.
					tt.TranslateX = 0;
					tt.TranslateY = 0;
					this._dragStone = null;
					// Restores the board transitions 50 ms later at Low priority and repairs
					// overlaps in the stone's new set. ds is used because _dragStone is already
					// null.
					if (this._transitionCollection != null && tc != null && this.Dispatcher != null)
					{
						await this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, async () =>
						{
							await Task.Delay(50);
							foreach (var t in tc)
							{
								this._transitionCollection.Add(t);
							}
							VisualSet visualSet = ds.VisualSet;
							if (visualSet != null)
								vm.Game.FixOverlap(visualSet);
						});
					}
				}
				finally
				{
					// Runs on early returns too, so capture and opacity are always restored.
					r.ReleasePointerCapture(e.Pointer);
					r.Opacity = 1.0;
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Only the first Loaded call counts. It creates Game.Columns × Game.Rows cells of 60 × 95
		/// px, matching the board stone template's size, and keeps the grid's transitions.
		/// </summary>
		private void Canvas_Loaded(object sender, Windows.UI.Xaml.RoutedEventArgs e)
		{
			if (null == this._grid)
			{
				this._grid = sender as Grid;
				this._transitionCollection = this._grid.ChildrenTransitions;

				for (var c = 0; c < Game.Columns; c++)
				{
					this._grid.ColumnDefinitions.Add(new ColumnDefinition()
						{
							Width = new GridLength(Game.StoneWidth, GridUnitType.Pixel)
						});
				}
				for (var r = 0; r < Game.Rows; r++)
				{
					this._grid.RowDefinitions.Add(new RowDefinition()
					{
						Height = new GridLength(Game.StoneHeight, GridUnitType.Pixel)
					});
				}

				this.ResizeViewPort();
			}
		}

		/// <summary>
		/// Stores the new counts and rebuilds only when either one differs, so repeated resizes
		/// with the same result cost nothing.
		/// </summary>
		private void ResetGrid(int cols, int rows)
		{
			if (Game.Columns != cols || Game.Rows != rows)
			{
				Game.Columns = cols;
				Game.Rows = rows;
				this.ResetGrid();
			}
		}

		/// <summary>
		/// Does nothing before Canvas_Loaded. All definitions have the same size, so inserting or
		/// removing at index 0 does not shift the layout. Grid places sets whose Column or Row is
		/// now past the end in the last cell, and FixOverlap then repairs overlaps; exceptions are
		/// swallowed.
		/// </summary>
		private void ResetGrid()
		{
			try
			{
				if (this._grid != null && _grid.ColumnDefinitions.Count > 0)
				{
					while (Game.Columns < _grid.ColumnDefinitions.Count)
					{
						this._grid.ColumnDefinitions.RemoveAt(0);
					}
					for (var c = this._grid.ColumnDefinitions.Count; c < Game.Columns; c++)
					{
						this._grid.ColumnDefinitions.Insert(0, new ColumnDefinition()
						{
							Width = new GridLength(Game.StoneWidth, GridUnitType.Pixel)
						});
					}

					while (Game.Rows < _grid.RowDefinitions.Count)
					{
						this._grid.RowDefinitions.RemoveAt(0);
					}
					for (var r = this._grid.RowDefinitions.Count; r < Game.Rows; r++)
					{
						this._grid.RowDefinitions.Insert(0, new RowDefinition()
						{
							Height = new GridLength(Game.StoneHeight, GridUnitType.Pixel)
						});
					}

					var vm = ViewModel;
					vm.Game.FixOverlap();
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Presses bubble from a stone's element to its set. A press that Stone_PointerPressed
		/// accepted has already set _dragStone, so this does nothing. A press on the set outside
		/// its stones, or one the stone handler rejected, starts a set drag.
		/// </summary>
		private void Set_PointerPressed(object sender, PointerRoutedEventArgs e)
		{
			var vm = this.ViewModel;
			if (this._dragSet == null && this._dragStone == null && !vm.Game.IsFinished
				  && !vm.Game.IsDragging
				  && vm.Game.ActivePlayer is HumanPlayer && !vm.Game.HumanPlayer.IsExecuting)
			{
				var fe = sender as FrameworkElement;
				this._dragSet = fe.DataContext as VisualSet;
				fe.CapturePointer(e.Pointer);
				this._orgPointSet = e.GetCurrentPoint(null).Position;
				Canvas.SetZIndex(this.Spelbord, 1);
				var container = this.Spelbord.ContainerFromItem(this._dragSet) as Windows.UI.Xaml.UIElement;
				if (container != null)
				{
					Canvas.SetZIndex(this.panelRack, 0);
					Canvas.SetZIndex(this.panelGame, 1);
					Canvas.SetZIndex(this.Spelbord, 1);
					Canvas.SetZIndex(container, ++this._zindex);
				}
				vm.Game.IsDragging = true;
			}
		}

		private void Set_PointerMoved(object sender, PointerRoutedEventArgs e)
		{
			try
			{
				var fe = sender as FrameworkElement;
				if (fe.PointerCaptures != null && fe.PointerCaptures.Count == 1 && this._dragSet != null && fe.DataContext == this._dragSet)
				{
					var tt = fe.RenderTransform as CompositeTransform;
					var point = e.GetCurrentPoint(null).Position;
					// Same offset math as the stone drag, with the board scale.
					var scale = this.CalculateScale();

					tt.TranslateX = -(this._orgPointSet.X - point.X) * scale;
					tt.TranslateY = -(this._orgPointSet.Y - point.Y) * scale;
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// A one-stone set released over the rack (measured against Bordje here) goes back to the
		/// rack if its stone has no Set. Otherwise DropSet is tried. If DropSet returns false, the
		/// set snaps to the grid by its translation: TranslateX 130 gives round(2.17) = 2 columns,
		/// TranslateY −50 gives round(−0.53) = −1 row.
		/// </summary>
		private void Set_PointerReleased(object sender, PointerRoutedEventArgs e)
		{
			var vm = this.ViewModel;
			var ds = this._dragSet;
			var player = vm.Game.ActivePlayer as HumanPlayer;

			var r = sender as FrameworkElement;
			if (r != null && r.PointerCaptures != null && r.PointerCaptures.Count == 1 && ds != null && r.DataContext == ds)
			{
				Transition[] rackTrans;
				Transition[] bordTrans = null;

				if (this._transitionCollection != null)
				{
					bordTrans = this._transitionCollection.ToArray();
					this._transitionCollection.Clear();
				}
				r.ReleasePointerCapture(e.Pointer);
				vm.Game.IsDragging = false;
				var tt = r.RenderTransform as CompositeTransform;
				var pointRack = e.GetCurrentPoint(this.Bordje);
				var point = e.GetCurrentPoint(this._grid);
				var pointSet = e.GetCurrentPoint(r);
				if (null != player && ds.Stones.Count == 1 && pointRack.Position.Y > 0)
				{
					var movingToRack = ds.Stones[0];
					if (movingToRack.Set == null && movingToRack.VisualSet != null)
					{
						rackTrans = null;
						if (null != this.rackTransitionCollection)
						{
							rackTrans = this.rackTransitionCollection.ToArray();
							this.rackTransitionCollection.Clear();
						}

						player.DropStoneBackToRack(movingToRack, pointRack.Position);
						SoundHelper.PlayWave(Sounds.DropStone);
						this.ResetRackTransitions(rackTrans);
					}
				}
				else
				{
					var stone = ds.Stones.FirstOrDefault();
					if (null != player && player.DropSet(ds, point.Position, pointSet.Position, ds))
					{
						if (stone != null)
						{
							// After a successful DropSet, the first stone's current VisualSet is
							// the set to repair later.
							ds = stone.VisualSet;
						}
						SoundHelper.PlayWave(Sounds.DropStone);
					}
					else
					{
						ds.Column += (int)Math.Round(tt.TranslateX / Game.StoneWidth, 0);
						ds.Row += (int)Math.Round(tt.TranslateY / Game.StoneHeight, 0);
					}

				}

				tt.TranslateX = 0;
				tt.TranslateY = 0;
				this._dragSet = null;
				if (this._transitionCollection != null && bordTrans != null)
				{
					this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, async () =>
					{
						await Task.Delay(50);
						foreach (var t in bordTrans)
						{
							this._transitionCollection.Add(t);
						}
						vm.Game.FixOverlap(ds);
					});
				}
			}
		}

		/// <summary>
		/// Puts saved rack transitions back 50 ms later at Low priority; a null list means none
		/// were saved.
		/// </summary>
		private void ResetRackTransitions(Transition[] list)
		{
			if ((null != this.rackTransitionCollection) && (null != list))
			{
				this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, async () =>
				{
					await Task.Delay(50);
					foreach (var t in list)
					{
						rackTransitionCollection.Add(t);
					}
				});
			}
		}

		/// <summary>
		/// Same restore as ResetRackTransitions, for the board grid's transitions.
		/// </summary>
		private void ResetBordTransitions(Transition[] list)
		{
			if ((null != this._transitionCollection) && (null != list))
			{
				this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, async () =>
				{
					await Task.Delay(50);
					foreach (var t in list)
					{
						_transitionCollection.Add(t);
					}
				});
			}
		}

		private void Stone_Loaded(object sender, Windows.UI.Xaml.RoutedEventArgs e)
		{
			var stoneRect = sender as FrameworkElement;
			var stone = stoneRect.DataContext as Stone;
			// Links the model to its element. player_Move waits for this link, and a newly loaded
			// element replaces it.
			stone.Grid = stoneRect;
		}

		private void GamePage_KeyDown(object sender, Windows.UI.Xaml.Input.KeyRoutedEventArgs e)
		{
			var key = e.Key;
			var vm = this.ViewModel;
			// Keys are ignored during a drag. Ctrl+Z and Ctrl+Y undo and redo only for an active
			// human. C and V sort the human's rack without Ctrl, and P executes.
			if (vm.Game.IsDragging)
				return;
			var player = vm.Game.ActivePlayer as HumanPlayer;
			switch (key)
			{
				case VirtualKey.Z:
					if (IsControlDown() && player != null)
						player.UndoRedoStack.UndoCommand.Execute(null);
					break;
				case VirtualKey.Y:
					if (IsControlDown() && player != null)
						player.UndoRedoStack.RedoCommand.Execute(null);
					break;
				case VirtualKey.C:
					vm.Game.HumanPlayer.SortColorCommand.Execute(null);
					break;
				case VirtualKey.V:
					vm.Game.HumanPlayer.SortValueCommand.Execute(null);
					break;
				case VirtualKey.P:
					if (player != null) player.ExecuteCommand.Execute(null);
					break;
			}
		}

		private static bool IsControlDown()
		{
			// The Down flag is tested because the state can also carry Locked.
			var state = Windows.UI.Core.CoreWindow.GetForCurrentThread().GetKeyState(VirtualKey.Control);
			return state.HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down);
		}

		/// <summary>
		/// Header rack stones show no text while the game runs. Once it is finished they show their
		/// value, or ☺ for a joker. The text is set only when the element loads.
		/// </summary>
		private void TextBlock_Loaded(object sender, Windows.UI.Xaml.RoutedEventArgs e)
		{
			var tb = sender as TextBlock;
			if (null != tb)
			{
				var stone = tb.DataContext as Stone;
				if (null != stone)
				{
					if (!ViewModel.Game.IsFinished)
					{
						tb.Text = string.Empty;
					}
					else
					{
						if (stone.IsJoker)
						{
							tb.Text = "☺";
						}
						else
						{
							tb.Text = (stone.Value).ToString();
						}
					}
				}
			}
		}

		async void ButtonRemoveAds_Click(object sender, RoutedEventArgs e)
		{
			// On a successful purchase, the ad panel is hidden and the grid recomputed with the
			// larger no-ads stone size.
			if (await LicenseHelper.Current.BuyAsync(PlayWithNoAds))
			{
				this.HideAd();
				this.ResizeViewPort();
			}
		}

		private void startCtrl_StartLevelClicked(object sender, EventArgs e)
		{
			// Stops a computer move animation still running when a level is started.
			if (this._storyboardComputerAnimation != null)
			{
				if (this._storyboardComputerAnimation.GetCurrentState() == ClockState.Active)
				{
					this._storyboardComputerAnimation.Stop();
				}
			}
		}

		private void backButton_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e)
		{
			try
			{
				this.navigationHelper.GoBack();
			}
			catch { }
		}

		/// <summary>
		/// Larger of the two size ratios of panelSpelBord to panelGame. Example: 1200×700 inside
		/// 1340×840 gives max(0.896, 0.833) = 0.896, so a 100 px pointer move shifts a set about 90
		/// px.
		/// </summary>
		private double CalculateScale()
		{
			return Math.Max(this.panelSpelBord.ActualHeight / this.panelGame.ActualHeight,
				this.panelSpelBord.ActualWidth / this.panelGame.ActualWidth);
		}

		/// <summary>
		/// Same ratio for the rack: Bordje against panelRack.
		/// </summary>
		private double CalculateScaleRack()
		{
			return Math.Max(this.Bordje.ActualHeight / this.panelRack.ActualHeight,
				this.Bordje.ActualWidth / this.panelRack.ActualWidth);
		}

		private void HideAd()
		{
			// Width 0 frees the ad column, after which overlaps are repaired for the wider board.
			this.panelAds.Width = 0;
			this.panelAds.Visibility = this.ad160.Visibility = Visibility.Collapsed;
			this.ViewModel.Game.FixOverlap();
		}

		private void ad160_ErrorOccurred(object sender, Microsoft.Advertising.WinRT.UI.AdErrorEventArgs e)
		{
			// The remove-ads button is shown only after an ad has been served and is hidden after
			// an ad error.
			this.btnRemoveAds.Visibility = Visibility.Collapsed;
		}

		private void ad160_AdRefreshed(object sender, RoutedEventArgs e)
		{
			this.btnRemoveAds.Visibility = Visibility.Visible;
		}


		/// <summary>
		/// The base of 168 or 140 is scaled by the license and the StoneSize setting. w×h equals
		/// area/stoneSize, so the grid gets about stoneSize cells with a w/h ratio of a². Example:
		/// 1200×700, no license, setting 1: a ≈ 0.816, a2 ≈ 77.5, w ≈ 63.2, h ≈ 95.0, giving
		/// round(19.0) = 19 columns and round(7.4) = 7 rows.
		/// </summary>
		private void ResizeViewPort()
		{
			if (this.ActualWidth > 0)
			{
				var height = this.panelGame.ActualHeight;
				var width = this.panelGame.ActualWidth;
				double stoneSize = height > 800 ? 168 : 140;
				if (ReflectionIT.Windows8.Helpers.LicenseHelper.Current.IsActive(PlayWithNoAds))
				{
					this.panelAds.Width = 0;
					if (ActualWidth > 1500)
						stoneSize = stoneSize * 1.25;
					else
						stoneSize = stoneSize * 1.15;
				}
				if (ViewModel.StoneSize.Value == (int)StoneSize.Small)
				{
					stoneSize = stoneSize * 1.2;
				}
				if (ViewModel.StoneSize.Value == (int)StoneSize.Large)
				{
					stoneSize = stoneSize / 1.3;
				}
				var usableArea = width * height;
				var opp = usableArea / stoneSize;
				var g = .6 / .95;
				var g2 = (1 - g) / 2;
				var a = g + g2;
				var a2 = Math.Sqrt(opp);
				var w = a2 * a;
				var h = a2 / a;
				var w2 = Math.Round(width / w, 0);
				var h2 = Math.Round(height / h, 0);
				this.ResetGrid((int)w2, (int)h2);
			}
		}

		private void ButtonPlayerName_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e)
		{
			// The popup edits the player bound to the clicked header button.
			this.popupPlayerName.DataContext = (sender as Button).DataContext;
			this.popupPlayerName.IsOpen = true;
		}

	}

}
