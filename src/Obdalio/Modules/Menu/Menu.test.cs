/*
 * Regex path matching plus two logging checks. PathRouter.match anchors a path pattern to the full
 * request and returns its non-empty capture groups. ModuleTest routes two requests through a
 * one-controller menu. PathRouterTest logs every request and path pair that matches, for example
 * test/c/start with the single-character group giving c.
 */
using UnityEngine;
using System.Collections.Generic;
using Obdalio;

namespace Obdalio.Modules.Menu
{
	using Obdalio.Modules.Menu;
	
	using UnityEngine;
	using Obdalio;
  	using System.Text.RegularExpressions;
	using System.Collections.Generic;
	
	public class PathRouter
	{
	    public static string[] match(string request, string path)
	    {
	        List<string> args = new List<string>();
	        
	        // Path is used as a regex; ^ and $ force it to cover the whole request, so test/b does
	        // not match within test/b/start.
	        MatchCollection matches = Regex.Matches(request, "^"+path+"$");
	        
	        foreach(Match m in matches)
	        {
	            for (int i = 1; i < m.Groups.Count; i++)
	            {
	                // Empty groups are dropped, so argument positions can shift.
	                if (m.Groups[i].Value.Length <= 0) continue;
	                args.Add(m.Groups[i].Value);
	            }
	            // An anchored pattern gives at most one match; a match without groups returns an
	            // empty array, which differs from null for no match.
	            return args.ToArray();
	        }
			
			return null;
	    }
	}
	
	public class ModuleTest
	{
		public class MC1 : AController
		{
			public override string Path {get {return "test/(\\d+)/(view|edit|delete)";}}
			
			public override ExecutionResult Execute(params object[] args)
			{
				string cargs = string.Empty;
				
				foreach (object arg in args)
				{
					cargs += (string)arg+", ";
				}
				
				Singleton<Platform>.Instance.Log(cargs);
				
				return ExecutionResult.Ok;
			}
			
			public override void Init()
			{
				
			}
		}
		
		public static void run()
		{
			Module m = new Module();
			m.Init();
			
			m.Add(new MC1());
			
			Singleton<Platform>.Instance.Log(
				((m.Execute("test/22/view")
				& ExecutionResult.Ok)!=0));
				
			Singleton<Platform>.Instance.Log(
				((m.Execute("test/a/view")
				& ExecutionResult.Ok)==0));
		}
	}
	
	public class PathRouterTest
	{
		public static string[] paths = {
	        "test",
	        "test/b",
	        "test/(a|b)/start",
	        "test/([a-zA-Z^/])/start",
	        "test/([a-zA-Z^/])/start/(afterLoad|beforeLoad)"
    	};
		
	    public static string[] requests = { "a", "test/b", "test/c/start", "test/c/start/beforeLoad"};
	        
	    public static void run()
	    {
			foreach(string request in requests)
			{        
		       	foreach(string path in paths)
		       	{
		       		
		           	string[] m = PathRouter.match(request, path);
		           	
		           	if(m != null)
					{
		               	showArgs(path, m);
					}
		       	}
			}
	    }
	    
	    public static void showArgs(string path, params object[] args)
	    {
	        string cargs = "Found in "+path+": ";
	        
	        foreach (object arg in args)
	        {
	            cargs += (string)arg+", ";
	        }
	        
	        Singleton<Platform>.Instance.Log(cargs);
	    }
	}
}
