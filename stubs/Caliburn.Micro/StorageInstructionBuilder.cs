// Stand-in for Caliburn.Micro 1.x (phone) StorageInstructionBuilder<T>: fluent set-up of one storage instruction.
using System;

namespace Caliburn.Micro
{
    public class StorageInstructionBuilder<T>
    {
        private readonly StorageInstruction<T> _instruction;

        public StorageInstructionBuilder(StorageInstruction<T> instruction)
        {
            _instruction = instruction;
        }

        public StorageInstructionBuilder<T> Configure(Action<StorageInstruction<T>> configure)
        {
            configure(_instruction);
            return this;
        }
    }
}
