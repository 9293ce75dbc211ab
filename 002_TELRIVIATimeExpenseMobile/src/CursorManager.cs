namespace TELRIVIA.TimeExpense.Mobile
{
    #region Usings

    using System.Collections.Generic;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    ///   Tracks a cursor stack to allow nested calls of setting cursor to busy and reverting back.
    /// </summary>
    internal class CursorManager
    {
        #region Fields

        /// <summary>
        /// There is one instance per process, created at type initialization.
        /// </summary>
        private static CursorManager _cursorManagerInstance = new CursorManager();
        /// <summary>
        /// Each entry is the cursor that was current before a Set call, so reverts restore cursors
        /// in reverse order.
        /// </summary>
        private Stack<Cursor> _cursorStack = new Stack<Cursor>();

        #endregion

        #region Constructors

        /// <summary>
        ///   Prevents a default instance of the <see cref="CursorManager" /> class from being created.
        /// </summary>
        private CursorManager()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///   Gets a CursorManagerInstance.
        /// </summary>
        /// <returns> A CursorManager instance. </returns>
        public static CursorManager GetInstance()
        {
            return _cursorManagerInstance;
        }

        /// <summary>
        ///   Sets the cursor to wait, and stores the previous cursor so that it can be reverted later in a RevertCursor call.
        /// </summary>
        /// <remarks>
        ///   This method is intended to be used in nested function calls since it stores the previous cursor into a stack. Each pushed cursor must be
        ///   cleaned up by a subsequent RevertCursor call.
        /// </remarks>
        public void SetCursorToWait()
        {
            // The current cursor is saved before it is changed so that the matching RevertCursor
            // can restore it.
            this._cursorStack.Push(Cursor.Current);
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        ///   Sets the cursor to the default cursor, and stores the previous cursor so that it can be reverted later.
        /// </summary>
        public void SetCursorToDefault()
        {
            this._cursorStack.Push(Cursor.Current);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        ///   Reverts the cursor.
        /// </summary>
        public void RevertCursor()
        {
            // When there is no matching Set call, the cursor falls back to Default instead of
            // throwing.
            if (this._cursorStack.Count > 0)
            {
                Cursor.Current = this._cursorStack.Pop();
            }
            else
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion
    }
}
