/*
 * Declares an awaitable callback for stone-added notifications; each handler returns a Task.
 */
using Rummi.Models;
using System.Threading.Tasks;

namespace Rummi.Events
{
    public delegate Task StoneAddedEventHandler(object sender, StoneAddedEventArgs e);
}
