/*
 * Event data for one added stone. The stone is set only in the constructor and is read-only
 * afterwards.
 */
using System;
using Rummi.Models;

namespace Rummi.Events
{
    public class StoneAddedEventArgs : EventArgs
    {
        private Stone _stone;

        public Stone Stone
        {
            get { return _stone; }
            private set { _stone = value; }
        }

        public StoneAddedEventArgs(Stone stone)
        {
            this.Stone = stone;
        }
    }
}
