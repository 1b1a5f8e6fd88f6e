// Заглушка ReactiveUI.Fody (пакет не раздаётся): ткач Fody, который заменяет сеттер каждого автосвойства
// с атрибутом [Reactive] на вызов IReactiveObjectExtensions.RaiseAndSetIfChanged с его полем.
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;

public class ModuleWeaver : BaseModuleWeaver
{
    public override void Execute()
    {
        var raiseAndSet = ModuleDefinition.ImportReference(FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions")
            .Methods.Single(m => m.Name == "RaiseAndSetIfChanged"));
        // This stub rewrites [Reactive] properties on every type. ReactiveUI.Fody weaves only
        // types that derive from a ReactiveObject implementation.
        var properties = ModuleDefinition.GetTypes().SelectMany(t => t.Properties)
            .Where(p => p.SetMethod != null
                        && p.CustomAttributes.Any(a => a.AttributeType.FullName == "ReactiveUI.Fody.Helpers.ReactiveAttribute"));
        foreach (var property in properties)
        {
            var instructions = property.SetMethod.Body.Instructions;
            var field = (FieldReference)instructions.Single(i => i.OpCode == OpCodes.Stfld).Operand;
            var call = new GenericInstanceMethod(raiseAndSet);
            call.GenericArguments.Add(property.DeclaringType);
            call.GenericArguments.Add(property.PropertyType);
            instructions.Clear();
            instructions.Add(Instruction.Create(OpCodes.Ldarg_0));
            instructions.Add(Instruction.Create(OpCodes.Ldarg_0));
            instructions.Add(Instruction.Create(OpCodes.Ldflda, field));
            instructions.Add(Instruction.Create(OpCodes.Ldarg_1));
            instructions.Add(Instruction.Create(OpCodes.Ldstr, property.Name));
            instructions.Add(Instruction.Create(OpCodes.Call, call));
            instructions.Add(Instruction.Create(OpCodes.Pop));
            instructions.Add(Instruction.Create(OpCodes.Ret));
        }
    }

    public override IEnumerable<string> GetAssembliesForScanning() => new[] { "ReactiveUI" };
}
