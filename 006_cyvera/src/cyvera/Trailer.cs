namespace cyvera
{
  // Класс Trailer
  public class Trailer
  {
    // Содержимое объекта
    protected ByteClass s;
    //Массив с ошибками
    protected Errors err;
     // Конструктор класса
    public Trailer(XRef xref)
    {
      err = new cyvera.Errors();
      s = new ByteClass();
    }

    // Запись размера массива объектов
    public void WriteSize(XRef xref)
    {
      s.Add(am.bs("ACAA"));
      s.Add((xref.Items.Count + 1).ToString());
      s.Add(am.bs("DQA="));
    }

    // отправка корня каталога
    public void WriteRoot(XRef xref)
    {
      s.Add(am.bs("LwBSAG8AbwB0ACAA"));
      s.Add(xref.FindObject(ObjectType.Catalog).GetRef());
      s.Add(am.bs("DQA="));
    }
    // вывод информации об объекте
    public void WriteInfo(XRef xref)
    {
      s.Add(am.bs("ACAA"));
      s.Add(xref.FindObject(ObjectType.Info).GetRef());
      s.Add(am.bs("DQA="));
    }
    // Биты трейлера
    public ByteClass ToBytes()
    {
      ByteClass bc = new ByteClass();
      bc.Add(am.bs("dAByAGEAaQBsAGUAcgANADwAPAANAA=="));
      bc.Add(s);
      bc.Add(am.bs("IgAgAD4APgANAA=="));
      return bc;
    }

  }
}
