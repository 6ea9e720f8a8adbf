using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Xml.Schema;

namespace TPO.Config
{
    /// <summary>
    /// The keys of cValueList are MakeKeyValue strings, and each value points into the caller's
    /// VALUE array.
    /// </summary>
    public unsafe delegate void ValuesStateUpdatedHandler(
        object sender,
        int ConfigID, //идентификатор возвращаемого кон.файла
        int GroupID, //идентификатор группы
        int ParameterID, //идентификатор параметра
        Dictionary<string, IntPtr>  cValueList, //указатель на список структур HashList
        REFRESH_VIEW* pView);//код обновления вида
    
}
