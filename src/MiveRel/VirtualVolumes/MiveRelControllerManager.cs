/*
 * Holds one process-wide controller component in a singleton that the static constructor creates
 * eagerly. Initialize sets the controller only while none is set, falling back to a new
 * MiveRelXComponent for null; GetController builds that default on first use, after which
 * Initialize is ignored until Reset clears it.
 */
namespace MiveRel.VirtualVolumes
{
    using MiveRel.VirtualVolumes.Common.Component;

    internal sealed class MiveRelControllerManager
    {
        private static readonly object _syncObj = new object();
        private static MiveRelControllerManager _instance;
        private IMiveRelXComponent _controller;


        private MiveRelControllerManager()
        {
        }


        static MiveRelControllerManager()
        {
            _instance = new MiveRelControllerManager();
        }


        public static void Initialize(IMiveRelXComponent controller)
        {
            lock (_syncObj)
            {
                if (_instance._controller == null)
                {
                    _instance._controller = controller ?? CreateDefaultController();
                }
            }
        }


        public static MiveRelControllerManager Instance
        { 
            get
            {
                return _instance;
            }
        }


        /// <summary>
        /// Double-checked: the lock is taken only while no controller is set.
        /// </summary>
        public IMiveRelXComponent GetController()
        {
            if (_controller == null)
            {
                lock (_syncObj)
                {
                    if (_controller == null)
                    {
                        _controller = CreateDefaultController();
                    }
                }
            }
            return _controller;
        }


        public void Reset()
        {
            lock (_syncObj)
            {
                _controller = null;
            }
        }


        private static IMiveRelXComponent CreateDefaultController()
        {
            return new MiveRelXComponent();
        }
    }
}
