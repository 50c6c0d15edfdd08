/*
 * Runs a KGeRecar client from the command line, where args give the server host, port, user and
 * password. It logs in, reads the server date, stores two rows under one provider and reads them
 * back, then lists provider names and runs one SQL statement, printing each result. The same
 * ownerData object passes by ref through every provider call.
 */
using System;
using System.Linq;
using KGeRecarBD;

namespace Example
{
    public static class Program
    {
        private static string Format(object value)
        {
            var array = value as object[];
            // Object arrays are rendered recursively, so rows {1, "Ana"} and {2, "Luis"} print as
            // {{1, Ana}, {2, Luis}}; any other value, a byte array included, goes through
            // Convert.ToString.
            return array == null ? Convert.ToString(value) : "{" + string.Join(", ", array.Select(Format)) + "}";
        }

        public static int Main(string[] args)
        {
            using (var server = new KGeRecar())
            {
                server.Set_Appserver(args[0], args[1]);
                object dataOut;
                string error;
                int login = server.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
                Console.WriteLine("ProgramLogin: " + login + " " + Format(dataOut));
                // Only a login result of 1 ends the run, with exit code 1; any other result
                // carries on.
                if (login == 1)
                {
                    Console.WriteLine(error);
                    return 1;
                }

                Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());

                int errorCount;
                object ownerData = null;
                server.AS_ApplyUpdates("dspEmpleados", new object[] { 1, "Ana" }, -1, out errorCount, ref ownerData);
                server.AS_ApplyUpdates("dspEmpleados", new object[] { 2, "Luis" }, -1, out errorCount, ref ownerData);
                Console.WriteLine("AS_ApplyUpdates: ErrorCount " + errorCount);

                int recsOut;
                object parameters = DBNull.Value;
                object records = server.AS_GetRecords("dspEmpleados", -1, out recsOut, 0, "", ref parameters, ref ownerData);
                Console.WriteLine("AS_GetRecords: " + recsOut + " " + Format(records));

                Console.WriteLine("AS_GetProviderNames: " + server.AS_GetProviderNames());

                int sql = server.EjecutarSQL(new object[] { "SELECT * FROM empleados" }, out dataOut, out error);
                Console.WriteLine("EjecutarSQL: " + sql + " " + Format(dataOut));
            }
            return 0;
        }
    }
}
