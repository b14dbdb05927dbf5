using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace ZenleFen.Tests
{
    /// <summary>An interface the app's code is handed in a unit test: answers what a test sets, else a default, and keeps the calls.</summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        public readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();
        public readonly List<(string Name, object[] Args)> Calls = new List<(string, object[])>();

        /// <summary>
        /// DispatchProxy.Create returns the proxy typed as T; casting through object reaches its
        /// Fake&lt;T&gt; side, where the test sets Answers and reads Calls.
        /// </summary>
        public static Fake<T> Create() => (Fake<T>)(object)Create<T, Fake<T>>();

        public T Object => (T)(object)this;

        /// <summary>
        /// Matches by name only, so the calls to every overload of that name are returned together,
        /// in call order.
        /// </summary>
        public IEnumerable<object[]> CallsTo(string name) => Calls.Where(c => c.Name == name).Select(c => c.Args);

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // The call is recorded before it is answered, so calls with a set answer are counted
            // too.
            Calls.Add((method.Name, args));
            if (Answers.TryGetValue(method.Name, out var answer))
                return answer(args);
            var type = method.ReturnType;
            // A Task gets a completed task. A Task<R> gets a completed task holding default(R),
            // built through a reflected FromResult: Task<bool> gives false, Task<string> gives
            // null.
            if (type == typeof(Task))
                return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result)
                    .Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
            }
            // Value types get their zero value, such as 0 or false; void and reference types get
            // null.
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }
}
