// Stand-in for the time-stamp back end (Aikaleima API) and the sign-in service (Kirjautuminen API).
// Started as the README says, bound to 127.0.0.1 with --urls.
BackendStandIn.StandInServer.Build(args).Run();
