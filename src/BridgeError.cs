using UnityEngine;

// Класс возникновения ошибки при взаимодействии с сервером

public class BridgeError
{
    public string name;   // Название
    /// <summary>
    /// Records which request mode failed so the caller can tell which exchange to handle.
    /// </summary>
    public WWW_MODE mode; // Режим, при котором возникла ошибка
    
    // Конструктор
    public BridgeError(string _name, WWW_MODE _mode)
    {
        name = _name;
        mode = _mode;
    }
}
