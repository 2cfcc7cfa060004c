using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from a fresh engine, as a new player run would.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            EngineHost.Reset();
            EngineHost.LogHandler = (type, message) => { };
        }

        public virtual void Dispose() => EngineHost.Reset();

        protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
            => Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " but was " + actual);

        protected static void AssertNoExceptions() => Assert.Empty(EngineHost.Exceptions);
    }
}
