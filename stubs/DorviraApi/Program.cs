// Stand-in of the classifieds server (stubs/DorviraApi): the entry point for a run by hand,
// e.g. dotnet run --project stubs/DorviraApi -- --urls http://127.0.0.1:5080
namespace DorviraApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            DorviraApiServer.Build(args).Run();
        }
    }
}
