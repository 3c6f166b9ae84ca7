/*
 * Builds a modal dialog in code and shows it in a popup sized to the whole window, with an
 * optional title, the caller's Content control and a row of buttons on a white panel between two
 * dimmed bands. Every button closes the popup through the shared _popup field, which ShowAsync
 * sets before creating the buttons. With no Commands a single OK button is shown; otherwise each
 * command gets a button that runs its Invoked callback first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace ReflectionIT.Windows8.Helpers {
	public class InputDialog {
		private Popup _popup;

		public InputDialog(Control content) {
			Content = content;
			Commands = new List<IUICommand>();

			CancelCommandIndex = -1;
			DefaultCommandIndex = -1;
		}

		public InputDialog(Control content, string title)
			: this(content) {
			Title = title;
		}

		public int CancelCommandIndex { get; set; }

		public IList<IUICommand> Commands { get; private set; }

		public Control Content { get; set; }

		public int DefaultCommandIndex { get; set; }

		public string Title { get; set; }

		public async Task ShowAsync() {
			_popup = new Popup {
				Width = Window.Current.Bounds.Width,
				Height = Window.Current.Bounds.Height,
				IsLightDismissEnabled = false
			};

			var grid = new Grid {
				Height = _popup.Height,
				Width = _popup.Width
			};

			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(300, GridUnitType.Auto) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			// Alpha 150 out of 255 leaves the black backdrop partly see-through; with no row set,
			// this rectangle sits in row 0.
			var background = new Rectangle { Fill = new SolidColorBrush(Color.FromArgb(150, 0, 0, 0)) };
			grid.Children.Add(background);

			var stack = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center };

			if (!string.IsNullOrWhiteSpace(Title)) {
				stack.Children.Add(new TextBlock {
					Text = Title,
					Foreground = new SolidColorBrush(Colors.Black),
					FontSize = 36,
					Margin = new Thickness(0, 20, 0, 20),
					HorizontalAlignment = HorizontalAlignment.Left
				});
			}

			Content.HorizontalAlignment = HorizontalAlignment.Left;
			stack.Children.Add(Content);

			var buttonstyle = Application.Current.Resources["AccentButtonStyle"] as Style;

			StackPanel buttons = new StackPanel {
				Margin = new Thickness(0, 20, 0, 20),
				Orientation = Orientation.Horizontal,
				HorizontalAlignment = HorizontalAlignment.Right
			};

			if (Commands.Count == 0) {
				Button okButton = new Button { Content = "OK", Style = buttonstyle, Width = 100 };
				okButton.Click += cb;

				buttons.Children.Add(okButton);
			}
			else {
				foreach (IUICommand cmd in Commands) {
					Button button = new Button { Content = cmd.Label, Style = buttonstyle };
					// Each handler captures its own cmd, so a click runs that command's Invoked
					// callback, if any, before closing the popup.
					button.Click += delegate {
						if (cmd.Invoked != null) {
							cmd.Invoked(cmd);
						}
						_popup.IsOpen = false;
					};

					buttons.Children.Add(button);
				}
			}

			stack.Children.Add(buttons);

			var border = new Border { Background = new SolidColorBrush(Colors.White), Child = stack };
			grid.Children.Add(border);
			Grid.SetRow(border, 1);
			// A second rectangle reusing the same brush dims the bottom row, so only the middle
			// row with the white border stays undimmed.
			background = new Rectangle { Fill = background.Fill };
			grid.Children.Add(background);
			Grid.SetRow(background, 2);
			_popup.Child = grid;
			var t = _popup.ShowAsync();
			// Focus is requested after showing starts and before awaiting, so the input control
			// gets keyboard input while the dialog is up.
			Content.Focus(FocusState.Programmatic);
			await t;
		}

		private void cb(object sender, RoutedEventArgs e) {
			_popup.IsOpen = false;
		}
	}
}
