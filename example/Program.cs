using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

// Does a COM host's part, the way a late-binding client does:
//   EvteNixExample.exe PROGID MEMBER [ARG...]
// creates the public class whose full name is PROGID, calls MEMBER (a method or a property) with
// the ARGs converted to its parameter types, and prints the result: a string or other value on
// one line, a byte[] to standard output as it is, nothing for null.
static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: EvteNixExample.exe PROGID MEMBER [ARG...]");
            return 2;
        }
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        Type type = new[] { "EvteNix.Code128.dll", "EvteNix.ITF.dll", "CRUFLEvteNix.dll" }
            .Select(dll => Assembly.LoadFrom(Path.Combine(folder, dll)).GetType(args[0]))
            .FirstOrDefault(t => t != null && t.IsPublic);
        if (type == null)
        {
            Console.Error.WriteLine("no class " + args[0]);
            return 2;
        }
        object instance = Activator.CreateInstance(type);
        string[] values = args.Skip(2).ToArray();
        object result;
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == args[1] && m.GetParameters().Length >= values.Length);
        if (method != null)
        {
            object[] arguments = method.GetParameters()
                .Select((p, i) => i < values.Length
                    ? Convert.ChangeType(values[i], p.ParameterType, CultureInfo.InvariantCulture)
                    : p.DefaultValue)
                .ToArray();
            result = method.Invoke(instance, arguments);
        }
        else
        {
            PropertyInfo property = type.GetProperty(args[1]);
            if (property == null)
            {
                Console.Error.WriteLine("no member " + args[1]);
                return 2;
            }
            result = property.GetValue(instance);
        }

        if (result is byte[] bytes)
        {
            using (Stream output = Console.OpenStandardOutput())
                output.Write(bytes, 0, bytes.Length);
        }
        else if (result != null)
        {
            using (var output = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)))
                output.WriteLine(Convert.ToString(result, CultureInfo.InvariantCulture));
        }
        return 0;
    }
}
