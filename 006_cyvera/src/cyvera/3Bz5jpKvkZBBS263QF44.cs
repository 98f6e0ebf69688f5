using System;
using System.IO;
using System.Collections;

namespace cyvera
{
  // Типы объектов
  public enum ObjectType
  {
    Custom     =  0,
    Catalog    =  1,
    Info       =  2,
    Pages      =  3,
    Page       =  4,
    Font       =  5,
    Color      =  6,
    Stream     =  7,
    Resources  =  8,
    FontDescriptor = 9,
    FontFile = 10,
    Image = 11
  }
  // Класс XRef
  public class XRef
  {
    // Смещение от начала таблицы
    public int ofs;  

    // Массив ссылок
    public ArrayList Items;
    private int m_counter;

    // Конструктор
    public XRef()
    {
        ofs = 15;
      m_counter = 0;
      Items = new ArrayList();
    }

      private int nextCounter()
      {
          return m_counter += 1;
      }

    // Добавление объекта
    public void AddEntry(CustomObject newObj)
    {
      newObj.num = nextCounter();
      newObj.gen = 0;
      Items.Add(newObj);
    }

    // Поиск объекта по типу
    public CustomObject FindObject(ObjectType type)
    {
      int i = 0;
      while ((i < Items.Count) && (type != ((CustomObject)Items[i]).type))
        i++;
      return ((CustomObject)Items[i]);
    }

    // Запись всех объектов
      public ByteClass  WriteAllObj()
    {
        ByteClass s = new ByteClass();

      for (int i = 0; i < Items.Count; i++)
      {
       s.Add(((CustomObject)Items[i]).ToBytes());
      }
      
      
      return s;
    }
    // Запись таблицы перекрестных ссылок
    public ByteClass WriteXref(int numStart)
    {
      ByteClass s = new ByteClass();

      s.Add(am.bs("eAByAGUAZgANAA=="));
      s.Add(numStart.ToString());

      s.Add(am.bs("IAA="));

      s.Add((Items.Count + 1).ToString());
      s.Add(am.bs("DQA="));

      s.Add(am.bs("MAAwADAAMAAwADAAMAAwADAAMAAgADYANQA1ADMANQAgAGYAIAANAA=="));
      for (int i = 0; i < Items.Count; i++)
      {
        int j;
        for (j = ofs.ToString().Length; j < 10; j++)
          s.Add(am.bs("MAA="));

        s.Add(ofs.ToString());
          s.Add(am.bs("IAAwADAAMAAwADAAIABuACAADQA="));
        ofs += ((CustomObject)Items[i]).len;
      }
      return s;
    }
  }
}
