// Stand-in for the CalleTia web service: its entry point.
// dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
CalleTia.Server.ServerApp.Build(args).Run();
