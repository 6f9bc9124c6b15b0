// Stand-in for Photon Fusion's weaver (outside tool): in Fusion a [Networked] collection property of an
// INetworkStruct lives inside the struct, so every struct has it however it was made (new, operator, copy).
// Without the real weaver, this one rewrites such an auto-property's getter (of the assembly given as the
// first argument, after it compiles; the second lists its references) to give the backing field storage first, when it has none: a struct made
// with `new` then keeps what is written into its collections, and a copy keeps that content.
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

var path = args[0];
var weaved = false;
var resolver = new DefaultAssemblyResolver();
foreach (var folder in args[1].Split(';').Select(System.IO.Path.GetDirectoryName).Distinct()) resolver.AddSearchDirectory(folder);
using (var module = ModuleDefinition.ReadModule(path, new ReaderParameters { ReadWrite = true, ReadSymbols = true, AssemblyResolver = resolver }))
{
    var stubs = module.AssemblyReferences.First(r => r.Name == "Stubs");
    var helper = new TypeReference("Fusion", "NetworkStructCollections", module, stubs);
    foreach (var type in module.GetTypes().Where(t => t.IsValueType && t.Interfaces.Any(i => i.InterfaceType.FullName == "Fusion.INetworkStruct")))
    {
        foreach (var property in type.Properties.Where(p => p.GetMethod != null && p.CustomAttributes.Any(a => a.AttributeType.FullName == "Fusion.NetworkedAttribute")))
        {
            var field = type.Fields.FirstOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");
            var body = property.GetMethod.Body;
            if (field == null || body.Instructions[0].OpCode != OpCodes.Ldarg_0 || body.Instructions[1].OpCode != OpCodes.Ldfld) continue;
            var capacity = property.CustomAttributes.FirstOrDefault(a => a.AttributeType.FullName == "Fusion.CapacityAttribute")?.ConstructorArguments[0].Value ?? 1;
            var ensure = new MethodReference("EnsureStorage", module.TypeSystem.Void, helper);
            var parameter = new GenericParameter("T", ensure);
            ensure.GenericParameters.Add(parameter);
            ensure.Parameters.Add(new ParameterDefinition(new ByReferenceType(parameter)));
            ensure.Parameters.Add(new ParameterDefinition(module.TypeSystem.Int32));
            var call = new GenericInstanceMethod(ensure);
            call.GenericArguments.Add(field.FieldType);
            var il = body.GetILProcessor();
            var first = body.Instructions[0];
            il.InsertBefore(first, il.Create(OpCodes.Ldarg_0));
            il.InsertBefore(first, il.Create(OpCodes.Ldflda, field));
            il.InsertBefore(first, il.Create(OpCodes.Ldc_I4, (int)capacity));
            il.InsertBefore(first, il.Create(OpCodes.Call, call));
            weaved = true;
        }
    }
    if (weaved) module.Write(new WriterParameters { WriteSymbols = true });
}
System.Console.WriteLine(weaved ? $"Weaver: {path} weaved." : $"Weaver: {path} has nothing (more) to weave.");
