/*
 * Declares the callback signature used to notify listeners about a computer move.
 */
using Rummi.Models;

namespace Rummi.Events
{
    public delegate void ComputerMoveEventHandler(object sender, ComputerMoveEventArgs e);
}
