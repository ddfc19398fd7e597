namespace LorraLin.AutoUpdate
{
	/// <summary>
	/// A task run by FrmBackgroundOperation: Init binds it to the form, Run starts it; it calls
	/// OperationFinished when done.
	/// </summary>
	internal interface IOperation
	{
		void Init(FrmBackgroundOperation frm);
		void Run(object state);
	}
}
