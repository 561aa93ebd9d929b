/*
 * Scene view model for the race: Awake publishes the static Instance, creates the RootGame binding
 * root and attaches it to the NGUI view; Start raises OnStart; OnDestroy clears Instance.
 */
using EndlessRace.Common;
using EndlessRace.Contexts;
using EndlessRace.Game.GUI;
using EZData;

public class ViewModelGame : ViewModelCommon
{
	static ViewModelGame	instance;

	public delegate void OnStartDelegate();    

	public NguiRootContext	View;
	public event OnStartDelegate OnStart;
		
	public RootGame	RootGame { get; protected set; }


    /// <summary>
    /// Доступ к текущей модели представления сцены игры
    /// </summary>
    public static ViewModelGame Instance
    {
        get { return instance; }
    }

	/// <summary>
	/// Обработчик инициализации объекта
	/// </summary>
	void Awake()
	{
    	instance = this;
		RootGame = new RootGame();
		View.SetContext(RootGame);
	}

    /// <summary>
    /// Обработчик старта сцены
    /// </summary>
    void Start()
    {
        // OnStart fires once, from this object's Start, and handlers added later are never called.
        if (OnStart != null)
        {
            OnStart();               	
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        instance = null;
    }

    public override IRootCommonContext RootCommon
    {
        get { return RootGame; }
    }
}
