using System.Windows.Forms;

namespace ClipboardViewer
{
    /// <summary>
    /// CBEventHandler 型の宣言
    /// ClipboardStatus.ClearCB と ClipboardStatus.Change イベントをハンドルするメソッドにはこの型を指定する
    /// </summary>
    public delegate void cbEventHandler(object sender, ClipboardEventArgs ev);
}
