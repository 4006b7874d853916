// Stands in for the COM host, as there is no COM here: each line of standard input names an
// ICAMSAlmOleInterface member and its arguments; the return value and the ref values are printed.
using System;
using System.Linq;
using System.Reflection;

using Welbetor.IA.iPCS.CENTUMVP.ENG.CAMS.CAMSAlmOLEInterface;

class Program
{
    static void Main()
    {
        ICAMSAlmOleInterface builder = new CAMSAlmOleInterface();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            MethodInfo method = typeof(ICAMSAlmOleInterface).GetMethod(words[0]);
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Select(p => p.ParameterType.IsByRef
                ? (p.ParameterType == typeof(string).MakeByRefType() ? (object)"" : 0)
                : Convert.ChangeType(p.Position + 1 < words.Length ? words[p.Position + 1] : "", p.ParameterType)).ToArray();
            object result = method.Invoke(builder, args);
            Console.WriteLine(words[0] + ": " + string.Join(" | ", new[] { result }.Concat(parameters.Where(p => p.ParameterType.IsByRef).Select(p => args[p.Position])).Where(value => value != null)));
        }
    }
}
