namespace ORiN2.ManagedCAO
{
    /// <summary>
    /// CCaoController.OnMessage のイベントハンドラです。
    /// </summary>
    public delegate void OnMesssageEventHandler(object sender, OnMessageEventArgs e);
}
