// Stand-in for the time-stamp back end (Aikaleima API) and the sign-in service (Kirjautuminen API).
// Start: dotnet run --project stubs/BackendStandIn -- --urls http://127.0.0.1:5080 --PinCode 1234
BackendStandIn.StandInServer.Build(args).Run();
