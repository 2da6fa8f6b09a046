/*
 * Lets the user program and read back the address of a terminal module. A list of address choices
 * is rebuilt from the single or dual terminal mode flags whenever a mode radio button is clicked.
 * Picking an entry, either with its button or by selecting it right after a mouse press, sends
 * enter-programming, set-address and exit-programming commands to the service terminal. The read
 * button sends a get-address command and puts the decoded reply into the ReadTerminalAddress
 * dependency property, which the view reads through the window as its own DataContext.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using NortaTra;
using NortaTra.Terminals;
using NortaTra.Terminals.Commands;

namespace Jalredex.MPJ6Controller.Gui.Windows {
  /// <summary>
  /// Interaction logic for SetTerminalAddressWindow.xaml
  /// </summary>
  public partial class MPJ6SetTerminalAddressWindow : Window {
    // FIELDS
    private bool _clicked;
    private TerminalCommandSender _terminalCommandSender;
    
    // PROPERTIES
    public static readonly DependencyProperty ReadTerminalAddressProperty = DependencyProperty.Register(
        "ReadTerminalAddress",
        typeof(string),
        typeof(MPJ6SetTerminalAddressWindow)
    );

    public bool SingleOddTerminal { get; set; }
    public bool SingleEvenTerminal { get; set; }

    public string ReadTerminalAddress {
      get { return (string)GetValue(ReadTerminalAddressProperty); }
      private set { SetValue(ReadTerminalAddressProperty, value); }
    }

    /// <summary>
    /// One list entry holds the display text and the odd and even terminal ids sent when it is
    /// chosen; an unused side stays TERMINAL_NONE.
    /// </summary>
    public class TerminalAddressItem {
      public string Text { get; set; }
      public ENUM_TERMINALS OddTerminalId { get; set; } = ENUM_TERMINALS.TERMINAL_NONE;
      public ENUM_TERMINALS EvenTerminalId { get; set; } = ENUM_TERMINALS.TERMINAL_NONE;
    }

    public System.Collections.ObjectModel.ObservableCollection<TerminalAddressItem> TerminalAddresses { get;  private set; } = new System.Collections.ObjectModel.ObservableCollection<TerminalAddressItem>();

    /// <summary>
    /// It defaults to true and is tested before the single-terminal flags, so it wins whenever it
    /// is set.
    /// </summary>
    public bool DualTerminal { get; set; } = true;

    // CONSTRUCTORS
    public MPJ6SetTerminalAddressWindow(TerminalCommandSender terminalCommandSender) {
      this.InitializeComponent();

      this._terminalCommandSender = terminalCommandSender;

      this.DataContext = this;

      this.InitTerminalAddresses();
    }

    // METHODS
    private void InitTerminalAddresses() {
      // The list is cleared and refilled from scratch each time. DualTerminal takes precedence
      // over SingleOddTerminal, which takes precedence over SingleEvenTerminal; if none is set,
      // the first entry keeps null text and two TERMINAL_NONE ids.
      var text = new StringBuilder();
      var terminalAddressItem = new TerminalAddressItem();
      TerminalAddresses.Clear();
      // first item
      if (DualTerminal) {
        terminalAddressItem.Text = "N1/N2";
        terminalAddressItem.OddTerminalId = ENUM_TERMINALS.TERMINAL_MASTER1;
        terminalAddressItem.EvenTerminalId = ENUM_TERMINALS.TERMINAL_MASTER2;
      } else if (SingleOddTerminal) {
        terminalAddressItem.Text = "N1";
        terminalAddressItem.OddTerminalId = ENUM_TERMINALS.TERMINAL_MASTER1;
        terminalAddressItem.EvenTerminalId = ENUM_TERMINALS.TERMINAL_NONE;
      } else if (SingleEvenTerminal) {
        terminalAddressItem.Text = "N2";
        terminalAddressItem.OddTerminalId = ENUM_TERMINALS.TERMINAL_NONE;
        terminalAddressItem.EvenTerminalId = ENUM_TERMINALS.TERMINAL_MASTER2;
      }
      TerminalAddresses.Add(terminalAddressItem);

      terminalAddressItem = new TerminalAddressItem();
      // Terminal number i maps to TERMINAL_FIRST plus i - 1. In dual mode an odd i opens a pending
      // entry and the next even i completes and adds it: i = 1 stores "1" and TERMINAL_FIRST, then
      // i = 2 makes the text "1/2", sets TERMINAL_FIRST + 1 and adds the entry. In single modes
      // each matching number becomes its own entry, and the entry created before the loop is
      // discarded.
      for (int i = 1; i <= DeviceConfiguration.MAXIMUM_NUM_OF_TERMINALS; i++) {
        if (DualTerminal) {
          if ((i % 2) == 0) {
            text.Append($"/{i}");
            terminalAddressItem.Text = text.ToString();
            terminalAddressItem.EvenTerminalId = ENUM_TERMINALS.TERMINAL_FIRST + i - 1;
            TerminalAddresses.Add(terminalAddressItem);

            terminalAddressItem = new TerminalAddressItem();
            text.Clear();
          } else {
            text.Append($"{i}");
            terminalAddressItem.OddTerminalId = ENUM_TERMINALS.TERMINAL_FIRST + i - 1;
          }
        } else if (SingleOddTerminal && (i % 2) != 0) {
          terminalAddressItem = new TerminalAddressItem() {
            Text = $"{i}",
            OddTerminalId = ENUM_TERMINALS.TERMINAL_FIRST + i - 1,
            EvenTerminalId = ENUM_TERMINALS.TERMINAL_NONE
          };
          TerminalAddresses.Add(terminalAddressItem);
        } else if (SingleEvenTerminal && (i % 2) == 0) {
          terminalAddressItem = new TerminalAddressItem() {
            Text = $"{i}",
            OddTerminalId = ENUM_TERMINALS.TERMINAL_NONE,
            EvenTerminalId = ENUM_TERMINALS.TERMINAL_FIRST + i - 1
          };
          TerminalAddresses.Add(terminalAddressItem);
        }
      }
    }

    private void DualTerminalRadioButton_Click(object sender, RoutedEventArgs e) {
      this.InitTerminalAddresses();
    }
    private void SingleOddTerminalRadioButton_Click(object sender, RoutedEventArgs e) {
      this.InitTerminalAddresses();
    }
    private void SingleEvenTerminalRadioButton_Click(object sender, RoutedEventArgs e) {
      this.InitTerminalAddresses();
    }

    /// <summary>
    /// This reacts only when a mouse press on an item's grid has set the flag just before, so
    /// selection changes from other sources send nothing. The flag is reset at once, so each press
    /// programs at most once.
    /// </summary>
    private void TerminalAddressesListView_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      if (this._clicked) {
        this._clicked = false;
        if (e.AddedItems.Count == 1) {
          TerminalAddressItem terminalAddressItem = e.AddedItems[0] as TerminalAddressItem;
          if (terminalAddressItem != null) {
            this.ProgramTerminalAddress(terminalAddressItem.OddTerminalId, terminalAddressItem.EvenTerminalId);
          }
        }
      }
    }

    private void Grid_TerminalAddressesListViewItem_MouseDown(object sender, MouseButtonEventArgs e) {
      this._clicked = true;
    }

    /// <summary>
    /// All three commands go to the service terminal address in the order enter, set, exit, and
    /// their responses are ignored.
    /// </summary>
    private void ProgramTerminalAddress(ENUM_TERMINALS oddAddress, ENUM_TERMINALS evenAddress) {
      this.EnterProgrammingMode();
      var command = new SetAddressTerminalModuleCommand(oddAddress, evenAddress);
      this._terminalCommandSender.SendCommand(ENUM_TERMINALS.TERMINAL_SERVICE, command);
      this.ExitProgrammingMode();
    }

    private void EnterProgrammingMode() {
      var command = new EnterProgrammingModeTerminalModuleCommand();
      this._terminalCommandSender.SendCommand(ENUM_TERMINALS.TERMINAL_SERVICE, command);
    }

    private void ExitProgrammingMode() {
      var command = new ExitProgrammingModeTerminalModuleCommand();
      this._terminalCommandSender.SendCommand(ENUM_TERMINALS.TERMINAL_SERVICE, command);
    }

    private void GetTerminalAddress() {
      var command = new GetAddressTerminalModuleCommand();
      var res = this._terminalCommandSender.SendCommand(ENUM_TERMINALS.TERMINAL_SERVICE, command);
      // No prefix is passed, so the displayed text is the address alone.
      this.DisplayAddressResponseAndSetCurrentAddress(null, res);
    }

    private void Button_TerminalAddressesListViewItem_Click(object sender, RoutedEventArgs e) {
      Button btnExecute = sender as Button;
      if (btnExecute != null) {
        // This path programs from the entry in the button's Tag and does not depend on the
        // _clicked flag.
        TerminalAddressItem terminalAddressItem = btnExecute.Tag as TerminalAddressItem;
        if (terminalAddressItem != null) {
          this.ProgramTerminalAddress(terminalAddressItem.OddTerminalId, terminalAddressItem.EvenTerminalId);
        }
      }
    }

    private void BtnReadAddress_Click(object sender, RoutedEventArgs e) {
      this.GetTerminalAddress();
    }

    private void DisplayAddressResponseAndSetCurrentAddress(string prefix, DeviceResponse res) {
      // A null response leaves the displayed text unchanged, and a code other than RESPONSE_DATA
      // shows "-". Data[0] must be the terminal data marker, and Data[1] is not read. Three bytes
      // carry one address in Data[2], four bytes carry an odd and even pair in Data[2] and
      // Data[3], and any other length shows "Error" without the prefix.
      if (res != null) {
        if (res.Code == ENUM_RESPONSES.RESPONSE_DATA) {
          string responseText = "";

          if (res.Data[0] == (byte)ENUM_TERMINAL_RESPONSES.TERMINAL_RES_DATA) {
            if (prefix != null) { 
              responseText = $"{prefix}: ";
            }

            if (res.Data.Count == 3) {
              var nextDeviceAddress = (ENUM_TERMINALS)res.Data[2];
              responseText += $"{nextDeviceAddress}";
            } else if (res.Data.Count == 4) {
              var oddAddress = (ENUM_TERMINALS)res.Data[2];
              var evenAddress = (ENUM_TERMINALS)res.Data[3];
              var terminalAddressText = this.GetTerminalAddressText(oddAddress, evenAddress);
              responseText += $"{terminalAddressText}";
            } else {
              this.ReadTerminalAddress = "Error";
              return;
            }
          } else {
            responseText = "Error - no data";
          }

          this.ReadTerminalAddress = responseText;
        } else {
          this.ReadTerminalAddress = "-";
        }
      }
    }

    private string GetTerminalAddressText(ENUM_TERMINALS oddAddress, ENUM_TERMINALS evenAddress) {
      // The names that are not TERMINAL_NONE are joined with " / " and "TERMINAL" is stripped from
      // them: TERMINAL_MASTER1 with TERMINAL_MASTER2 gives "_MASTER1 / _MASTER2", and two
      // TERMINAL_NONE ids give an empty string.
      var text = new StringBuilder();

      if (oddAddress != ENUM_TERMINALS.TERMINAL_NONE) {
        text.Append(oddAddress);
        if (evenAddress != ENUM_TERMINALS.TERMINAL_NONE) {
          text.Append(" / ");
        }
      } 
      if (evenAddress != ENUM_TERMINALS.TERMINAL_NONE) {
        text.Append(evenAddress);
      }

      return text.ToString().Replace("TERMINAL", "");
    }
  }
}
