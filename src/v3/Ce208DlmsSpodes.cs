namespace v3
{
    /// <summary>
    /// Счетчик CE208 СПОДЭС: те же текстовые команды и пункты СПОДЭС, что у CE308 СПОДЭС
    /// </summary>
    internal class Ce208DlmsSpodes : Ce308Spodes
    {
    }
}
