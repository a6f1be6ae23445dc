using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Quobject.SocketIoClientDotNet.Client;
using System.Web.UI.HtmlControls;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


public partial class socketio : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
    }


    private static void DoWork(Object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        connectsocketio();                    
    }
    private static void WorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        connectsocketio();      
    }
    public static void connectsocketio()
    {
        var socket = IO.Socket("https://pbx.example:85");
        socket.On(Socket.EVENT_CONNECT, () =>
        {
            socket.Emit("hi");
        });

        socket.On("corelog", data =>
        {
            Console.WriteLine(data);
        });
    }
}
