// Stand-in for the marshals' web service that Models/RestService.cs calls: a minimal API over an
// in-memory store loaded from seed.json. Listens on http://127.0.0.1:5080 unless --urls says otherwise.
MarshalApi.MarshalServer.Build(args).Run();
