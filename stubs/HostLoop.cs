// Stand-in only, in place of Unity's player loop: the host calls Step once a frame, and Reset for an empty scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class HostLoop
    {
        class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal int wakeFrame;
            internal float wakeTime;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        /// <summary>
        /// Start, then Update, then the coroutines that are due, over what was live when the frame began.
        /// </summary>
        public static void Step(float _deltaTime)
        {
            frame++;
            Time.deltaTime = _deltaTime;
            Time.time += _deltaTime;
            behaviours.RemoveAll(b => b == null);
            List<MonoBehaviour> live = behaviours.ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started && b.gameObject.IsActive))
            {
                behaviour.started = true;
                if (behaviour.Send("Start") is IEnumerator routine)
                    behaviour.StartCoroutine(routine);
            }
            foreach (MonoBehaviour behaviour in live.Where(b => b.gameObject.IsActive))
                behaviour.Send("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner == null)
                    routines.Remove(routine);
                else if (frame >= routine.wakeFrame && Time.time >= routine.wakeTime)
                    Resume(routine);
            }
        }

        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            behaviours.Clear();
            routines.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            frame = 0;
        }

        internal static void StartRoutine(MonoBehaviour _owner, IEnumerator _body)
        {
            Routine routine = new Routine { owner = _owner, body = _body };
            routines.Add(routine);
            Resume(routine);
        }

        // Runs to the next yield: null waits a frame, WaitForSeconds until that much time has passed.
        static void Resume(Routine _routine)
        {
            if (!_routine.body.MoveNext())
            {
                routines.Remove(_routine);
                return;
            }
            _routine.wakeFrame = frame + 1;
            _routine.wakeTime = _routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }
}
