namespace Tests.VeldeVik
{
    /// <summary>
    /// A session on the test database, made behind the licence check as ServicoTests makes its
    /// own: the tests that call the services in-process pass its id, as a client would.
    /// </summary>
    internal static class SessaoDeTestes
    {
        private static string id;

        public static string Id
        {
            get { return id ?? (id = ServicoTests.criaSessaoNoBanco().SessionId); }
        }
    }
}
