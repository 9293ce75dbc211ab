namespace TELRIVIA.TimeExpense.Mobile
{
    #region Usings

    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    ///   Tracks the overall state of the form such as BusyState, to prevent race conditions on interactive actions.
    /// </summary>
    internal class FormStateManager
    {
        #region Fields

        /// <summary>
        /// Each FormStateManager keeps its own stack, so states are not shared between instances.
        /// </summary>
        private Stack<FormState> _formStateStack = new Stack<FormState>();

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="FormStateManager" /> class.
        /// </summary>
        public FormStateManager()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///   Sets the state on the state stack.
        /// </summary>
        /// <param name="formState"> State of the form. </param>
        public void SetState(FormState formState)
        {
            this._formStateStack.Push(formState);
        }

        /// <summary>
        ///   Reverts the state from the state stack.
        /// </summary>
        public void RevertState()
        {
            // Reverting with an empty stack does nothing, so extra RevertState calls do not throw.
            if (this._formStateStack.Count > 0)
            {
                this._formStateStack.Pop();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        ///   Gets the state of the current form.
        /// </summary>
        public FormState CurrentState
        {
            get
            {
                if (this._formStateStack.Count > 0)
                {
                    return this._formStateStack.Peek();
                }
                else
                {
                    // An empty stack means no state is pending, and it is reported as Ready.
                    return FormState.Ready;
                }
            }
        }

        #endregion
    }
}
