/*
 * Localized text tables loaded from tab-separated TextAssets. Initialize loads every asset under
 * Resources/TextCsv into a static table of the form table name, then token, then language column,
 * then text. Get and GetList look up text in the current mode's column and fall back to the "jp"
 * column when the token has no column for that mode. GetLoadCsv instead parses one asset into a
 * local table for each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Object = UnityEngine.Object;

namespace CoreSystem
{
public class TextResource
{
    /// <summary>
    /// Maps a language column name to its text for one token.
    /// </summary>
    private class TxetData : Dictionary<string, string> { }
	/// <summary>
	/// Maps a token to its texts for one table.
	/// </summary>
	private class TokenData : Dictionary<string, TxetData> { }

	/// <summary>
	/// Current language column, set through Initialize or SetMode.
	/// </summary>
	static string _mode;
	public static string mode{get{return _mode;}}
	static Dictionary<string, TokenData> _data;

	/// <summary>
	/// Clears every table before loading, so calling it again drops text that was loaded earlier.
	/// </summary>
	public static void Initialize(string md)
	{
		_data = new Dictionary<string, TokenData>();
		SetMode(md);
        Object[] dats = Resources.LoadAll("TextCsv",typeof(TextAsset));
        foreach(Object dat in dats)
        {
            LoadResource2((TextAsset)dat);
        }
	}

	public static void SetMode (string md)
	{
		_mode = md;
	}

    public static void LoadResource(string fn)
    {
        LoadResource2(fn);
    }

    static void LoadResource1(string fn)
    {
        LoadResource1(Resources.Load<TextAsset>(fn));
    }

    static void LoadResource2(string fn)
    {
        LoadResource2(Resources.Load<TextAsset>(fn));
    }

    public static void LoadResource(TextAsset csv)
    {
        LoadResource2(csv);
    }
    /// <summary>
    /// Skips an asset whose name is already loaded. Lines starting with '#' and empty lines are
    /// ignored. The first line left is the header, and its cells after the first name the columns.
    /// Each later row stores column 0 as the token, and missing trailing cells become "".
    /// </summary>
    static void LoadResource1(TextAsset csv)
    {
        if(!_data.ContainsKey(csv.name))
        {
			TokenData data = new TokenData();
            int cnt = 0;
            StringReader sr = new StringReader(csv.text);  
			List<string> mods = null;
			while( sr.Peek() != -1 ) {  
                string line = sr.ReadLine();
                if(line.IndexOf("#") != 0 && line != ""){
                    string[] datas = line.Split('\t');

	                if(mods==null){
		                mods = new List<string>();
                        for(int i=1;i<datas.Length;i++){
                            mods.Add(datas[i]);
                        }

	                }
	                else{
                        TxetData dd = new TxetData();
                        for(int i=0;i<mods.Count;i++){
                            dd.Add(mods[i],i+1 < datas.Length ? datas[i+1] : "");
                        }

                        data.Add(datas[0],dd);
	                }
                    cnt++;
                }
            	}  
            _data.Add(csv.name,data);  
            CDebug.Logx(CDEnum.UNIT, "TextResource.LoadTextResource.loaded = {0}:{1}", csv.name, cnt);


        }  

    }

    /// <summary>
    /// Like LoadResource1, it also skips lines that start with a tab. The header's first cell names
    /// the table unless it contains "token", in which case the asset name is used. Columns with an
    /// empty name or with '@' in the name are dropped. A repeated token keeps its first row. cnt
    /// also counts the header.
    /// </summary>
    static void LoadResource2(TextAsset csv)
    {
        TokenData data = new TokenData();
        string nameX = csv.name;
        int cnt = 0;
        StringReader sr = new StringReader(csv.text);  
		List<string> mods = null;
        while (sr.Peek() != -1)
        {
            string line = sr.ReadLine();
            if (line.IndexOf("#") != 0 && line.IndexOf("\t") != 0 && line != "")
            {
                string[] datas = line.Split(new string[] { "\t" }, System.StringSplitOptions.None);

                if (mods == null)
                {
                    mods = new List<string>();
                    if (datas[0].IndexOf("token") == -1)
                    {
                        nameX = datas[0];
                    }
                    for (int i = 1; i < datas.Length; i++)
                    {
                        mods.Add(datas[i]);
                    }
                }
                else
                {
                    if( !data.ContainsKey(datas[0])){
                        TxetData dd = new TxetData();
                        for (int i = 0; i < mods.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(mods[i]) && mods[i].IndexOf("@") == -1)
                            {
                                dd.Add(mods[i], i + 1 < datas.Length ? datas[i + 1] : "");
                            }

                        }
                        data.Add(datas[0], dd);
                    }
                }
                cnt++;
            }
        }
        // Merging: an existing table keeps its tokens. Each column given again is overwritten and
        // new columns or tokens are added. For example, an existing row T1 with jp=A and en=B,
        // merged with T1 having en=C, becomes jp=A and en=C.
        if (_data.ContainsKey(nameX))
        {
            TokenData tk2 = _data[nameX];
            foreach(string tk in data.Keys)
            {
                if (tk2.ContainsKey(tk))
                {
                    var dd2 = tk2[tk];
                    foreach (string id in data[tk].Keys)
                    {
                        if (dd2.ContainsKey(id))
                        {
                            dd2[id] = data[tk][id];
                        }
                        else
                        {
                            dd2.Add(id, data[tk][id]);
                        }
                    }
                }
                else
                {
                    tk2.Add(tk, data[tk]);
                }
            }
        }
        else
        {
            _data.Add(nameX, data);
        }
            
        CDebug.Logx(CDEnum.UNIT, "TextResource.LoadTextResource.loaded = {0}:{1}", csv.name, cnt);

    }

    /// <summary>
    /// Parses the asset at Resources/TextCsv/fn with the same header and row rules as LoadResource1
    /// into the dictionary it is given. An fn already present is skipped.
    /// </summary>
    static void LoadResourceCsv(Dictionary<string, TokenData> dats, string fn)
    {
        if(!dats.ContainsKey(fn))
        {
            Debug.Log(fn);
			TokenData data = new TokenData();
            StringReader sr = new StringReader(Resources.Load<TextAsset>("TextCsv/"+fn).text);  
			List<string> mods = null;
			while( sr.Peek() != -1 ) {  
                string line = sr.ReadLine();
                if(line.IndexOf("#") != 0 && line != ""){
                    string[] datas = line.Split('\t');

	                if(mods==null){
		                mods = new List<string>();
		              
                        for(int i=1;i<datas.Length;i++){
                            mods.Add(datas[i]);
                        }

	                }
	                else{
                        TxetData dd = new TxetData();
                        for(int i=0;i<mods.Count;i++){
                            dd.Add(mods[i],i+1 < datas.Length ? datas[i+1] : "");
                        }

                        data.Add(datas[0],dd);
	                }
                }
            }  
            dats.Add(fn,data);  

        }
    }

    /// <summary>
    /// Returns "" when the table or token is missing. With sp set, each ';' becomes a newline, so
    /// "a;b" returns two lines.
    /// </summary>
    public static string Get(string fn, string tk, bool sp =false){
        string rt = "";
		if(_data != null && _data.ContainsKey(fn)) {
			if(_data[fn].ContainsKey(tk) ){
				string md = "jp";
				if(_data[fn][tk].ContainsKey(_mode) ){
					md = _mode;
				}
                rt = _data[fn][tk][md];   
                if(sp && !string.IsNullOrEmpty(rt)){
                    rt = rt.Replace(";","\n");
                }
			}
		}
        return rt;
    }

    /// <summary>
    /// Collects every token in the table whose name contains tkn as a substring, using the same
    /// column fallback and ';' handling as Get.
    /// </summary>
    public static List<string> GetList(string fn, string tkn, bool sp =false){
		List<string> datas = new List<string>();
		if(_data != null && _data.ContainsKey(fn)){
			foreach(string tk in _data[fn].Keys){
                if(tk.Contains(tkn)){
				    string md = "jp";
				    if(_data[fn][tk].ContainsKey(_mode) ){
					    md = _mode;
				    }
                   string res = _data[fn][tk][md];   
                   if(sp && !string.IsNullOrEmpty(res)){
                       res = res.Replace(";","\n");
                   }
                   datas.Add(res);
                }

			}
        }
        return datas;
    }

    /// <summary>
    /// Logs each token's text from the column md, which is "jp" when not given.
    /// </summary>
    public static void GetCheck(string fn, string md ="jp"){
		if(_data != null && _data.ContainsKey(fn)){
			foreach(string tk in _data[fn].Keys){
                    CDebug.Logx(CDEnum.UNIT, "TextResource.{0} = {1}", tk, _data[fn][tk][md]);
                }
			}
    }

    /// <summary>
    /// Marker results: "!!!" when fn is empty or the table is missing, and "!fn!" when the token is
    /// missing. "***" is returned when the chosen text is empty.
    /// </summary>
    static string GetCsv(Dictionary<string, TokenData> dats, string lng,string fn, string tk, bool sp =false){
		   string rt = "!!!";
            if (!string.IsNullOrEmpty(fn) && dats != null && dats.ContainsKey(fn))
            {
                rt = "!" + fn + "!";
                if (dats[fn].ContainsKey(tk))
                {
                    rt = "!" + tk + "!";
                    string md = "jp";
                    if (dats[fn][tk].ContainsKey(lng))
                    {
                        md = lng;
                    }
                    rt = dats[fn][tk][md];
                    if (string.IsNullOrEmpty(rt))
                    {
                        rt = "***";
                    }
                    if (sp && !string.IsNullOrEmpty(rt))
                    {
                        rt = rt.Replace(";", "\n");
                    }
                }
            }
        return rt;
    }

    /// <summary>
    /// Reparses the asset on every call. The result is not added to the static tables.
    /// </summary>
    public static string GetLoadCsv(string lng,string fn, string tk, bool sp =false){
        Dictionary<string, TokenData> dats = new Dictionary<string, TokenData>();
    	LoadResourceCsv(dats, fn);
		return GetCsv(dats, lng, fn,tk, sp);
    }



}
}
