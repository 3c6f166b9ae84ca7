/*
 * Records reversible operations as doIt/undoIt pairs on two stacks and exposes Undo and Redo as
 * commands. Each operation moves between the stacks as it is undone or redone. Every change ends
 * in Changed, so bound controls re-query whether undo or redo is possible.
 */
using System;
using System.Collections.Generic;

namespace ReflectionIT.Windows8.Helpers
{
    /// <summary>
    /// Keeps performed operations as doIt/undoIt pairs. An operation is on the undo stack while its
    /// doIt runs, so doIt may call RemoveLastUndo to drop itself when it turns out to change nothing.
    /// </summary>
    public class UndoRedoStack
    {
        private readonly Stack<(Action doIt, Action undoIt)> _undo = new Stack<(Action, Action)>();
        private readonly Stack<(Action doIt, Action undoIt)> _redo = new Stack<(Action, Action)>();

        public UndoRedoStack()
        {
            UndoCommand = new RelayCommand(Undo, () => _undo.Count > 0);
            RedoCommand = new RelayCommand(Redo, () => _redo.Count > 0);
        }

        public RelayCommand UndoCommand { get; private set; }
        public RelayCommand RedoCommand { get; private set; }

        public void AddAndPerformOperation(Action doIt, Action undoIt)
        {
            _undo.Push((doIt, undoIt));
            // A new operation discards undone ones. After three operations and two undos, one pair
            // stays on undo and the two on redo are dropped.
            _redo.Clear();
            doIt();
            Changed();
        }

        public void RemoveLastUndo()
        {
            // Pops whatever is on top; on an empty stack Stack.Pop throws
            // InvalidOperationException.
            _undo.Pop();
            Changed();
        }

        public void Clear()
        {
            _undo.Clear();
            _redo.Clear();
            Changed();
        }

        private void Undo()
        {
            if (_undo.Count == 0)
                return;
            var op = _undo.Pop();
            // The pair moves to redo before undoIt runs, so redo replays it with its original
            // doIt.
            _redo.Push(op);
            op.undoIt();
            Changed();
        }

        private void Redo()
        {
            if (_redo.Count == 0)
                return;
            var op = _redo.Pop();
            _undo.Push(op);
            op.doIt();
            Changed();
        }

        private void Changed()
        {
            UndoCommand.RaiseCanExecuteChanged();
            RedoCommand.RaiseCanExecuteChanged();
        }
    }
}
