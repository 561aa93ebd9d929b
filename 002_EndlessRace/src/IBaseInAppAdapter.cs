using System.Collections.Generic;

/// <summary>
/// Errors reach implementers only as plain strings for both purchase and restore, so failures carry
/// no error code.
/// </summary>
public interface IBaseInAppAdapter
{
	/// <summary>
	/// Поддерживаемые продукты
	/// </summary>
	List<InAppProduct> Products { get; set; }

	/// <summary>
	/// Вызывается при ошибке при покупке.
	/// </summary>
	void OnPurchaseError(string error);

	/// <summary>
	/// Вызывается при покупке(Продукт может быть использованным, при IsError=true вызывать не нужно)
	/// </summary>
	void OnStopPurchase(bool IsError);

	/// <summary>
	/// Ошибка при восстановлении покупок
	/// </summary>
	void OnRestoreError(string error);

	/// <summary>
	/// Запрашиваем продукты
	/// </summary>
	void OnStartRequestProductData(string message);
}
