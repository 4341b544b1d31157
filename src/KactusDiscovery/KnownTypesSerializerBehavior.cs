using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    /// <summary>
    /// Hands each operation's own ServiceKnownType list to its serializers. Mono passes those
    /// types to asynchronous operations only, so without this an object[] sent in an object
    /// parameter, or nested in an object[], fails to serialize on either side.
    /// </summary>
    public class KnownTypesSerializerBehavior : DataContractSerializerOperationBehavior
    {
        private readonly IList<Type> operationKnownTypes;

        public KnownTypesSerializerBehavior(OperationDescription operation)
            : base(operation)
        {
            operationKnownTypes = operation.KnownTypes;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, operationKnownTypes);
        }

        /// <summary>
        /// Replaces the serializer behaviour of every operation of the contract. Must run before
        /// the channel is created or the host is opened.
        /// </summary>
        public static void Apply(ContractDescription contract)
        {
            foreach (OperationDescription operation in contract.Operations)
            {
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new KnownTypesSerializerBehavior(operation));
            }
        }
    }
}
