namespace Telbevan
{
    /// <summary>
    /// 领域模型的基类，InterfaceConnection 的 Add、Update、Delete 通过它的属性映射表
    /// </summary>
    public class Entity
    {
    }
}
