using EndlessRace.Common;
using EndlessRace.Contexts;
using EndlessRace.Game.GUI;
using EZData;

namespace EndlessRace.Game.GUI
{
    /// <summary>
    /// Модель представления сцены окончания заезда
    /// </summary>
    public class ViewModelEndGame : ViewModelCommon
    {
        static ViewModelEndGame instance;

        /// <summary>
        /// Провайдер данных сцены окончания заезда
        /// </summary>
        public NguiRootContext View;

        /// <summary>
        /// Обработчик инициализации объекта
        /// </summary>
        void Awake()
        {
            // The root context is created before it is handed to the view, so bindings see a fully
            // built object graph.
            RootEndGame = new RootEndGame();
            View.SetContext(RootEndGame);
            // Instance is only set after the view has a context, so readers of Instance never see
            // an unbound root.
            instance = this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Clearing the static on destroy keeps Instance from pointing at a destroyed scene
            // object after a scene change; callers must expect null.
            instance = null;
        }

        public override IRootCommonContext RootCommon
        {
            // Exposes the same object as RootEndGame through the shared interface used by
            // ViewModelCommon.
            get { return RootEndGame; }
        }

        /// <summary>
        /// Текущий провайдер данных сцены окончания заезда
        /// </summary>
        public EndlessRace.Game.GUI.RootEndGame	RootEndGame { get; protected set; }

        /// <summary>
        /// Доступ к текущей модели представления сцены окончания заезда
        /// </summary>
        public static ViewModelEndGame Instance
        {
            get { return instance; }
        }
    }
}
