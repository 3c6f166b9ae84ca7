/*
 * Carries the list of moves made in a computer turn, each holding a stone and its X and Y
 * transform values. The two empty subclasses tell the move kinds apart by type alone.
 */
using System;
using System.Collections.Generic;
using Rummi.Models;

namespace Rummi.Events
{
    public class ComputerMoveEventArgs : EventArgs
    {
        public List<MoveBase> Movements { get; private set; }

        public ComputerMoveEventArgs(List<MoveBase> movements)
        {
            this.Movements = movements;
        }
    }

    public abstract class MoveBase
    {
        public Stone Stone { get; set; }
        public double TransformX { get; set; }
        public double TransformY { get; set; }
    }

    public class AddStoneFromRackMove : MoveBase
    {
    }

    public class MoveStoneMove : MoveBase
    {
    }
}
