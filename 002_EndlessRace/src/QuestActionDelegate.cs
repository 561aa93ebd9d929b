/// <summary>
/// Callback type that receives one QuestBase and returns nothing.
/// </summary>
public delegate void QuestActionDelegate(QuestBase q);
