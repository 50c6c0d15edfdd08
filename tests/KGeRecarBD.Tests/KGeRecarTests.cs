/*
 * Tests the KGeRecar client against the service that Program.CreateHost opens in this process on a
 * fixed port. xUnit makes a new instance for each test, so each test opens its own host, logs in
 * as needed, and closes client and host in Dispose. The service keeps records in static
 * dictionaries that outlive both hosts and tests, so each test uses its own provider name.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KGeRecarBD;
using KGeRecarServer;
using Xunit;

namespace KGeRecarBD.Tests
{
    public class KGeRecarTests : IDisposable
    {
        private const string Port = "8741";

        private ServiceHost host = Program.CreateHost(Port);
        private readonly KGeRecar server = new KGeRecar();
        private object ownerData;
        private object dataOut;
        private string error;

        public KGeRecarTests()
        {
            server.Set_Appserver("localhost", Port);
        }

        public void Dispose()
        {
            server.Dispose();
            host.Close();
        }

        private void Login()
        {
            Assert.Equal(0, server.ProgramLogin(new object[] { "ana", "clave" }, out dataOut, out error));
        }

        /// <summary>
        /// Reopening on the same port drops the session and its user, while the static records
        /// stay.
        /// </summary>
        private void RestartHost()
        {
            host.Close();
            host = Program.CreateHost(Port);
        }

        [Fact]
        public void ProgramLoginReturnsTheUserOrRequiresOne()
        {
            // An empty user gets the service's result 1 and error text, and the client passes both
            // through unchanged.
            Assert.Equal(1, server.ProgramLogin(new object[] { "", "clave" }, out dataOut, out error));
            Assert.Equal("Usuario requerido", error);

            Login();
            Assert.Equal(new object[] { "ana" }, dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void AppliedUpdatesAreReadBackWithTheirParams()
        {
            Login();
            int errorCount;
            // The service answers null here, and the client is expected to return DBNull.Value.
            // Both kinds of array are stored as given.
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("dspRecords", new byte[] { 1, 2 }, -1, out errorCount, ref ownerData));
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("dspRecords", new object[] { 3, "tres" }, -1, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);

            int recsOut;
            object parameters = DBNull.Value;
            // Count -1 reads every row in insertion order. The service stores Params as it
            // arrives, so the {""} read back shows what the client sends for DBNull.Value.
            object records = server.AS_GetRecords("dspRecords", -1, out recsOut, 0, null, ref parameters, ref ownerData);
            Assert.Equal(new object[] { new byte[] { 1, 2 }, new object[] { 3, "tres" } }, records);
            Assert.Equal(2, recsOut);
            Assert.Equal(new object[] { "" }, server.AS_GetParams("dspRecords", ref ownerData));

            // The scalar 7 reaches the service as {7}, and Count 1 keeps only the first row. The
            // test expects the caller's parameters to come back as an empty string.
            parameters = 7;
            server.AS_GetRecords("dspRecords", 1, out recsOut, 0, "", ref parameters, ref ownerData);
            Assert.Equal(1, recsOut);
            Assert.Equal("", parameters);
            Assert.Equal(new object[] { 7 }, server.AS_GetParams("dspRecords", ref ownerData));

            parameters = new object[] { new object[] { "id", 7 } };
            server.AS_GetRecords("dspRecords", -1, out recsOut, 0, "", ref parameters, ref ownerData);
            Assert.Equal(new object[] { new object[] { "id", 7 } }, server.AS_GetParams("dspRecords", ref ownerData));
        }

        [Fact]
        public void ProviderNamesRowsDataAndExecuteComeBack()
        {
            Login();
            int errorCount;
            server.AS_ApplyUpdates("dspNames", new object[] { 1 }, -1, out errorCount, ref ownerData);
            // Contains is used because providers from other tests stay in the shared dictionary.
            Assert.Contains("dspNames", ((string)server.AS_GetProviderNames()).Split(','));
            Assert.Equal(new object[] { 5, "fila" }, server.AS_RowRequest("dspNames", new object[] { 5, "fila" }, 1, ref ownerData));
            // The service echoes Data, so DBNull.Value again arrives as {""}.
            Assert.Equal(new object[] { "" }, server.AS_DataRequest("dspNames", DBNull.Value));

            object parameters = null;
            server.AS_Execute("dspNames", "UPDATE empleados", ref parameters, ref ownerData);
            Assert.Equal("UPDATE empleados", ownerData);
        }

        [Fact]
        public void ProgramCallsForwardTheirData()
        {
            Login();
            // The service returns the input length, so 1 means a one-element array came in.
            Assert.Equal(1, server.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, dataOut);
            Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            server.BuscarPathProgramaArreglo(new object[] { "NOM001" }, "p", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "NOM001", "p", "A", "ana" }, dataOut);
            Assert.Equal(2, server.GenerarRMT(new object[] { 1, 2 }));

            server.AsignaEmpresa(new object[] { "EMP01" });
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1", "EMP01" }, dataOut);
            Assert.Equal(1, server.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("Sentencia vacia", error);
        }

        [Fact]
        public void CallBeforeLoginThrowsTheServerFault()
        {
            // With no login, the service throws a FaultException, and the client is expected to
            // surface its message in a COMException.
            var ex = Assert.Throws<COMException>(() => server.ActualizarSalidas("NOM001"));
            Assert.Equal("Sesion no iniciada", ex.Message);
        }

        [Fact]
        public void LostSessionLogsInAgainOrReportsInactivity()
        {
            Login();
            // The new session has no user, so these calls succeed only if the client logs in
            // again. After the third restart, Generic is expected to fail instead.
            RestartHost();
            int recsOut;
            object parameters = "";
            Assert.IsType<object[]>(server.AS_GetRecords("dspLost", -1, out recsOut, 0, "", ref parameters, ref ownerData));

            RestartHost();
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));

            RestartHost();
            var ex = Assert.Throws<COMException>(() => server.Generic(new object[] { 1 }, out dataOut));
            Assert.EndsWith("por favor ingrese nuevamente", ex.Message);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            Login();
            server.Dispose();
            // A call on the disposed client is expected to fail as a COMException whose message
            // names ObjectDisposedException.
            var ex = Assert.Throws<COMException>(() => server.Generic(new object[] { 1 }, out dataOut));
            Assert.Contains("ObjectDisposedException", ex.Message);
        }
    }
}
