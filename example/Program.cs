// The start program: it plays the phone OS's part and no more — it creates the app's Android application,
// starts it (OnCreate runs MauiProgram.CreateMauiApp and creates App), then opens the main activity, which
// shows the app on the console screen (stdin/stdout) until end of input or "quit".
using Android.Runtime;

var app = new CalleTia.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
app.OnCreate();
new CalleTia.MainActivity().OnCreate(null);
