/*
 * Captures Unity log messages while enabled and shows the latest ones in a GUI text area with
 * Hide, Clear and Show buttons. Instance creates the component on first use and keeps it across
 * scenes; the queue and the joined text are static and shared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DebugLogAdv : MonoBehaviour {
		static string myLog = string.Empty;
		
		protected static DebugLogAdv instance;


		public static DebugLogAdv Instance 
		{ 
			get {
				if( instance == null ) {
					GameObject go = new GameObject("DebugLogAdv");	
					instance = go.AddComponent<DebugLogAdv>();
					DontDestroyOnLoad(go); 
				}
				return instance; 
			}
		}

		/// <summary>
		/// Holds at most _maxLines entries, and the oldest are dropped first.
		/// </summary>
		static Queue myLogQueue = new Queue();

		private Vector2 scrollPos;
		public string output = string.Empty;
		public string stack = string.Empty;
		private bool hidden = true;
		protected int _maxLines = 30;

		// API
		public void Init(int maxLines)
		{
			_maxLines = maxLines;
		}
		
		public void Init()
		{
		}

		
		void OnEnable () {
			// Only this component receives log messages while it is enabled; disabling it
			// unregisters the callback.
			Application.RegisterLogCallback(HandleLog);
		}
		
		void OnDisable () {
			Application.RegisterLogCallback(null);
		}
		
		void HandleLog(string logString, string stackTrace, LogType type) {
			output = logString;
			stack = stackTrace;


			string newString = "\n [" + type + "] : " + output;
			myLogQueue.Enqueue(newString);
			// An exception adds its stack trace as a second entry, which also counts toward the
			// cap, so with a full queue of 30 it pushes out two older entries.
			if (type == LogType.Exception) {
				newString = "\n" + stackTrace;
				myLogQueue.Enqueue(newString);
			}
			
			while (myLogQueue.Count > _maxLines) {
				myLogQueue.Dequeue();
			}
			
			// The displayed text is rebuilt from the whole queue on every message.
			myLog = string.Empty;
			foreach(string str in myLogQueue)
			{
				myLog += str;
			}
		}
		
		void OnGUI() {
			if (!hidden) {
				// The log covers the left third of the screen at full height.
				GUI.TextArea(new Rect(0,0,Screen.width/3, Screen.height), myLog);
				if (GUI.Button(new Rect(Screen.width-100, 10, 80,20),"Hide")) {
					hide(true);
				}
				if (GUI.Button(new Rect(Screen.width-100, 40, 80,20),"Clear")) {
					myLog = string.Empty;
					while (myLogQueue.Count > 0) {
						myLogQueue.Dequeue();
					}
				}
			} else  {
				if (GUI.Button(new Rect(Screen.width-100, 10, 80,20),"Show")) {
					hide(false);
				}
			}
		}
		
		// API
		public void hide(bool shouldHide){ hidden = shouldHide; }

}
