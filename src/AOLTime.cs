using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

using WelraRel;
using AOLLocalization;

namespace WelraRel
{
	public class AOLTime
	{
		public AOLTime()
		{
		}

		static public DateTimeFormatInfo		RawdataDTFormat						= new DateTimeFormatInfo() { FullDateTimePattern = "MMM-dd-yyyy HH:mm:ss" };

		public static DateTimeFormatInfo AOLDateTimeFormat
		{
			get
			{
				string			ss					= "";

				try
				{
					if (m_AOLDateTimeFormat == null)
					{
						m_AOLDateTimeFormat = new DateTimeFormatInfo();
						m_AOLDateTimeFormat.FullDateTimePattern = "MMM-dd-yyyy HH:mm:ss";
					}
				}
				catch (Exception exc)
				{
					ss			= exc.Message + "\r\n" + exc.StackTrace;
				}

				if (ss.Length > 0)
				{
					ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
					throw new Exception(ss);
				}

				return m_AOLDateTimeFormat;
			}
		}

		private static DateTimeFormatInfo		m_AOLDateTimeFormat			= null;

		// Returns current time, in the form of something like: "Tue, Sep-13-2011 13:00:40.514"
		public static string AOLTimeStampWithMS()
		{
			// Appends milliseconds to the log pattern, e.g. "Tue, Sep-13-2011 13:00:40.514". Day
			// and month names follow the current culture.
			return DateTime.Now.ToString(m_TimeFormatForLstIOLog + ".fff");
		}

		public static string AOLTimeStamp()
		{
			return (DateTime.Now.ToString(m_TimeFormatForLstIOLog));
		}

		public static string AOLTimeStampInUICulture()
		{
			string			ss				= "";
			string			tt				= "";

			try
			{
				DateTime		dtNow			= DateTime.Now;

				// Uses the UI culture's default date/time text and adds the milliseconds,
				// zero-padded to three digits, in parentheses.
				tt = dtNow.ToString(Thread.CurrentThread.CurrentUICulture) + " (" + dtNow.Millisecond.ToString("D3") + ")";
			}
			catch (Exception exc)
			{
				ss			= exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss != "")
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(ss);
			}

			return tt;
		}

		public static string AOLTimeStampEnUS()
		{
			return AOLTimeStampEnUS(DateTime.Now);
		}

		public static string AOLTimeStampEnUS(DateTime dt)
		{
			// Forced to en-US so the month abbreviation is the same on every machine, which the
			// parse routines below rely on.
			return dt.ToString("MMM-dd-yyyy HH:mm:ss", AOLConstants.Culture_enUS);
		}

		public static string AOLTimeStampWithMSEnUS()
		{
			return AOLTimeStampWithMSEnUS(DateTime.Now);
		}

		public static string AOLTimeStampWithMSEnUS(DateTime dt)
		{
			return (dt.ToString("MMM-dd-yyyy HH:mm:ss.fff", AOLConstants.Culture_enUS));
		}


		// Generates a random number of seconds between "fMin" and "fMax"
		public static float RandomSeconds(float fMin, float fMax)
		{
			// A new Random is seeded from the clock on each call, so calls made very close
			// together can return the same value.
			Random		rand	= new Random();

			// Scales [0,1) onto [fMin,fMax). For example 0.5 with 2..4 gives 3.0 seconds.
			return (fMax - fMin) * (float) rand.NextDouble() + fMin;
		}

		// Random mini-seconds of between "fMin" and "fMax" seconds
		public static float RandomMiniSeconds(float fMin, float fMax)
		{
			// Converts to milliseconds and truncates to a whole number. For example 2.3456 s
			// becomes 2345.
			return (float) ((int) (1000 * RandomSeconds(fMin, fMax)));
		}


		// Converts a timestamps with format "Wed, Sep-05-2007 11:56:31" to a string in the form
		// of "Wed,_Sep-05-2007_11-56-31"
		public static string Time2DirName(string sTimeStamp)
		{
			// Only ':' and ' ' are replaced, so the comma of the day name stays. "Wed, Sep-05-2007
			// 11:56:31" becomes "Wed,_Sep-05-2007_11-56-31".
			return sTimeStamp.Replace(":", "-").Replace(" ", "_");
		}
		public const string	m_TimeFormatForReplay				= "ddd, MMM dd HH:mm:ss yyyy";
		public const string	m_TimeFormatForLstIOLog				= "ddd, MMM-dd-yyyy HH:mm:ss";

		// Converts a timestamps with format "Wed, Sep-05-2007 11:56:31.123" to a string in the form
		// of "Wed,_Sep-05-2007_11-56-31.123"
		public static string TimeWithMS2DirName(string sTimeStamp)
		{
			return sTimeStamp.Replace(":", "-").Replace(" ", "_");
		}

		// Converts a naming scheme of DateTimeWithMSEnUS Model Name back to Folder name on disk that
		// can be used as a sub-folder under the Model name
		public static string DateTimeWithMSEnUSModelName2DirName(string sDateTimeWithMSEnUSModelName)
		{
			string		ss					= "";
			string		tt					= "";

			try
			{
				// The first 24 characters are the "MMM-dd-yyyy HH:mm:ss.fff" timestamp
				// (3+1+2+1+4+1+8+4). Only that part is changed, and the rest of the name is kept
				// as is. Input shorter than 24 characters throws, and the exception is re-thrown
				// with the routine name.
				tt = sDateTimeWithMSEnUSModelName.Substring(0, 24).Replace(":", "-");
				tt = tt.Replace(" ", "_");
				tt = tt + sDateTimeWithMSEnUSModelName.Substring(24);
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss != "")
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(ss);
			}

			return tt;
		}

		// Converts a string such as "Wed Sep-05-2007 11-56-31-000" or "Wed Sep-05-2007 11-56-31" to time
		public static string StringToTime(string xStr, out double dTime)
		{
			string			ss		= "";

			dTime					= 0;

			try
			{
				// Parsed with en-US so the month abbreviation is read the same on every machine.
				// On failure dTime stays 0 and the message is returned instead of thrown.
				DateTime	tt	= Convert.ToDateTime(AOLTime.DirName2Time(xStr), AOLConstants.Culture_enUS);
				// Stored as an OLE Automation date: whole days plus the fraction of a day.
				dTime			= tt.ToOADate();
			}
			catch (Exception exc)
			{
				ss		= exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss	= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}

		// Converts a timestamps with format "Wed_Sep-05-2007_11-56-31" to a string in the form
		// of 'Wed, Sep-05-2007 11:56:31"
		public static string DirName2Time(string sDirName)
		{
			string		ss					= "";
			string		sDigits;
			string		sOut				= "";

			try
			{
				// Every '-' becomes ':' first. ReplaceEx then changes some of them back; a
				// non-empty return from it is treated as an error text.
				ss = sDirName.Replace("-", ":");
				ss = StringUtils.ReplaceEx(ss, ':', '-', 2, out sDigits);
				if (ss.Length > 0)
				{
					throw new Exception(ss);
				}

				sOut	= sDigits.Replace("_", " ");
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

			// The error text is built but not returned; callers only get sOut, which stays "" on
			// failure.
			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return sOut;
		}

		// Converts a string such as "Wed Sep-05-2007 11-56-31-000" or "Wed Sep-05-2007 11-56-31" to time
		public static string StringToTimeWithMS(string xStr, out double dTime)
		{
			string			ss		= "";

			dTime					= 0;

			try
			{
				DateTime	tt	= Convert.ToDateTime(AOLTime.DirName2TimeWithMS(xStr), AOLConstants.Culture_enUS);
				dTime			= tt.ToOADate();
			}
			catch (Exception exc)
			{
				ss		= exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss	= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}

		// Converts a timestamps with format "Wed_Sep-05-2007_11-56-31_123" to a string in the form
		// of 'Wed, Sep-05-2007 11:56:31.123"
		public static string DirName2TimeWithMS(string sDirName)
		{
			string		ss					= "";
			string		sDigits;
			string		sOut				= "";

			try
			{
				ss = sDirName.Replace("-", ":");
				ss = StringUtils.ReplaceEx(ss, ':', '-', 2, out sDigits);
				if (ss.Length > 0)
				{
					throw new Exception(ss);
				}

				sOut = sDigits.Replace("_", " ");
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return sOut;
		}

		//	iFlag	= 0	To retrieve current date & time, sDate, sTime, fDate, fTime are returned
		//		= 1	The internal, fDate & fTime, are converted to a string format, sDate & sTime
		// This function is the for ODDCS format for timestamps
		public static string AOLDcsDTm(short iFlag, ref float fDate, ref float fTime, ref string sDate, ref string sTime)
		{
			string		ss					= "";

			short		mo					= 0;
			short		dd					= 0;
			short		hh					= 0;
			short		mi					= 0;

			try
			{
				// Mode 0 packs the current date and time into floats. Month.day: March 5 gives
				// 3.05. Hour.minute: 13:07 gives 13.07.
				if (iFlag == 0)
				{
					DateTime		aolDTime		= DateTime.Now;

					dd		= (short)aolDTime.Day;
					mo		= (short)aolDTime.Month;
					hh		= (short)aolDTime.Hour;
					mi		= (short)aolDTime.Minute;

					fDate	= (mo + dd / 100.0f);
					fTime	= (hh + mi / 100.0f);
				}
				else
				{
					// v16.95
					// To decode a 'fDate' to day and month, 0.0 or 0.3 are used as not-a-number values
					if (fDate >= 1.01f)
					{
						// Take the first 2 digits as Month and the last 2 digits as Day
						mo	= (short)fDate;
						// Rounding absorbs float error in the fraction. For example 3.05f minus 3
						// times 100 is about 4.9999, which becomes 5.
						dd	= (short)Math.Round((double) ((fDate - mo) * 100.0f));

						// Take the first 2 digits as Hour and the last 2 digits as Minute
						hh	= (short)fTime;
						mi	= (short)Math.Round((double) ((fTime - hh) * 100.0f));
					}

					// Values below 1.01 carry no valid month.day, so both output strings become
					// asterisks.
					if (fDate >= 1.01f)
					{
						// See if the Month is properly supplied. i.e. between 1 and 12. If it is, convert it to AOL format timestamp,
						// Otherwise, output a string of all '***'
						sDate	= AOLTime.MonthInt2String(mo);
						// Month name from MonthInt2String follows the current culture. A month
						// outside 1..12 throws there, and the message is returned.
						sDate	= sDate + " " + dd.ToString("00");

						sTime	= hh.ToString("00") + ":" + mi.ToString("00");
					}
					else
					{
						sDate	= "******";
						sTime	= "******";
					}
				}
			}
			catch(Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}

		// Returns the month's start in OLE format
		public static double MonthStart(double dTime)
		{
			double			xx					= 0;
			DateTime		dt;
			DateTime		dt2;
			string			ss					= "";

			try
			{
				dt	= DateTime.FromOADate(dTime);
				// Keeps year and month and drops the day and time of day.
				dt2 = new DateTime(dt.Year, dt.Month, 1);
				xx	= dt2.ToOADate();
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(ss);
			}

			return xx;
		}

		// Returns the previous month's start in OLE format
		public static double LastMonthStart(double dTime)
		{
			double			xx					= 0;
			int				nYear;
			DateTime		dt;
			DateTime		dt2;
			string			ss					= "";

			try
			{
				dt			= DateTime.FromOADate(dTime);
				nYear		= dt.Month;
				int nCurrentYear = dt.Year;
				// Steps back one month. January wraps to December of the previous year: Jan-2012
				// gives Dec-01-2011.
				nYear--;
				if (nYear <= 0)
				{
					nYear	+= 12;
					nCurrentYear--;
				}

				dt2			= new DateTime(nCurrentYear, nYear, 1);

				xx	= dt2.ToOADate();
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(ss);
			}

			return xx;
		}

		// Emulate the Timer routine
		// 
		// 'iFlag' = 1		Timer staments = "AOLTimer TIMER fWaitTimeInSeconds"
		//         = 2		Timer staments = "AOLTimer RECORD-SYSTEM-TIME Time"
		//         = 3		Timer staments = "AOLTimer RECORD-FILE-TIME"
		//         = 4		Timer staments = "AOLTimer TIMER fWaitTimeInSeconds fOffsetInSeconds"
		//         = 5		Timer staments = "AOLTimer ZERO-SYSTEM-CLOCK"
		//
		// v16.97		"fWaitTimeInSeconds" calculated in seconds
		// v16.97		"fOffsetInSeconds" calculated in seconds
		// v16.21		Added "iFlag" 5
		public static void AOLTimer(
				Int16				iFlag,				// Timer Mode (See comment above)
				float				fWaitTimeInSeconds,	// For flag = 1 and 4, wait time in seconds
				float				fOffsetInSeconds,	// For flag = 4, offset in seconds added to the clock-based wait

				ref		double		dTimeOfLastTimerReturn,		// For flag = 2 and 4, set to current time
																// For flag = 4, if 'fWaitTimeInSeconds' has already passed since this time, no wait is done
																// For flag = 5, set to zero
				string				sWakeSig,			// IN:	Signal Name; the wait ends early when this signal reads 1
				ref		Int32		ostat,				// OUT: 0=Normal, Not 0=Error

				ref		IAOLDataServer	xSSD
				)
		{
			string		ss					= "";
			float		ff;
			double		dd0;
			double		dd2;
			double		dd3;
			// Sentinel that never equals 1. A wake only happens after ReadSig sets f to 1, and the
			// last value read stays in f between polls.
			float		f						= 1e35f;
			// Wait time converted to days so it can be compared with OLE dates. For example 60 s
			// is about 0.000694 days.
			double		dSecondsInDays			= fWaitTimeInSeconds / 24.0 / 60.0 / 60.0;
			double		dTimeOfCurrent;
			double		dRemainder;
			int			iLoopN					= 0;

			ostat		= 0;

			try
			{
				if (iFlag == 1)
				{
					ff				= fWaitTimeInSeconds;
					if (sWakeSig.Length == 0)
					{
						// The wait runs in 250 ms steps and the count is truncated. For example
						// 1.1 s gives 4 sleeps, which is 1.0 s. Anything under 250 ms still sleeps
						// once.
						iLoopN = (int) (ff * 1000.0) / 250;
						// Sleep time smaller than 250 miniseconds, loop for at least 1 time
						if (iLoopN < 1)
						{
							iLoopN	= 1;
						}
						for (int j = 0; j < iLoopN; j++)
						{
							System.Threading.Thread.Sleep(250);
						}
					}
					else
					{
						// The deadline is fixed before the loop, so time spent in ReadSig counts
						// toward the wait.
						dd2	= DateTime.Now.ToOADate() + dSecondsInDays;

						while (DateTime.Now.ToOADate() < dd2)
						{
							if (xSSD != null)
							{
								ss = xSSD.ReadSig(sWakeSig, ref f);
							}
							// The wake signal is polled every 250 ms, so the early exit can lag by
							// up to about a quarter second.
							if (f == 1.0f)
							{
								break;
							}
							System.Threading.Thread.Sleep(250);
						}
					}
				}

				// "AOLTimer Record-Sys-Time dTimeOfLastTimerReturn": record current time
				else if (iFlag == 2)
				{
					dTimeOfLastTimerReturn						= DateTime.Now.ToOADate();
				}

				// "AOLTimer Record-File-Time dTimeOfLastTimerReturn": nothing to do
				else if (iFlag == 3)
				{
				}

				// "AOLTimer Timer n [offset]":
				// Waits until the next multiple of n seconds of the clock time of day, shifted by 'offset' seconds,
				// then sets previous return time = current time.

				else if (iFlag == 4)
				{
					dTimeOfCurrent = DateTime.Now.ToOADate();
					// If a full period has already passed since the last return, the routine
					// returns at once and records the time without aligning to the clock. A zero
					// last-return time (set by mode 5) disables this shortcut.
					if ((dTimeOfLastTimerReturn > 0) && (dTimeOfCurrent - dTimeOfLastTimerReturn) >= dSecondsInDays)
					{
						dTimeOfLastTimerReturn		= DateTime.Now.ToOADate();
						return;
					}

					dd0			= fWaitTimeInSeconds;
					// Seconds since local midnight, taken from the fractional part of the OLE
					// date.
					dd2			= (dTimeOfCurrent - (Int32) dTimeOfCurrent) * 3600 * 24;

					dd2			-= fOffsetInSeconds;
					// Time left until the next multiple of the period, counted from midnight
					// shifted by the offset. With period 60, offset 0 and 10:00:45 (36045 s):
					// (1+600)*60-36045 = 15 s. An exact multiple waits a full period, never zero.
					dRemainder	= (1 + (Int32) (dd2 / dd0)) * dd0 - dd2;

					// Take the wait time in 'dRemainder'
					if (sWakeSig.Length == 0)
					{
						// Same 250 ms stepping as mode 1. A remainder under 250 ms produces no
						// sleep.
						dd3 = (dRemainder * 1000) / 250;
						if (dd3 > 0)
						{
							iLoopN = (int) dd3;
							for (int j = 0; j < iLoopN; j++)
							{
								System.Threading.Thread.Sleep(250);
							}
						}
					}
					else
					{
						// dRemainder is in seconds and is converted to days to form the OLE
						// deadline.
						dd2	= dTimeOfCurrent + dRemainder / 3600 / 24;

						while (DateTime.Now.ToOADate() < dd2)
						{
							if (xSSD != null)
							{
								ss = xSSD.ReadSig(sWakeSig, ref f);
							}
							if (f == 1.0f)
							{
								break;
							}
							System.Threading.Thread.Sleep(250);
						}
					}

					// Sets previous return time = current time.
					dTimeOfLastTimerReturn		= DateTime.Now.ToOADate();
				}

				// "AOLTimer Zero-System-Clock": reset time-of-previous-return to zero 
				else if (iFlag == 5)
				{
					// Zero means no previous return. Mode 4 then always aligns to the clock.
					dTimeOfLastTimerReturn		= 0;
				}
			}
			catch(Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(ss);
			}
		
			return;
		}

		// Converts Month number to a string, i.e. 3 --> "Mar"
		public static string MonthInt2String(short iMonth)
		{
			DateTime		dt2;

			// Year 2008 and day 8 are valid for every month, so only iMonth can make this throw.
			// Outside 1..12 it throws to the caller.
			dt2 = new DateTime(2008, iMonth, 8);

			// Convert month number to a string
			return dt2.ToString("MMM");
		}

		// Converts 3 integers to a time string in the form of "HH:MM:SS"
		public static string HHmmss2String(int iHour, int iMinute, int iSecond, out string sOut)
		{
			string		ss					= "";

			sOut		= "";

			try
			{
				System.DateTime		dt	= System.DateTime.Now;
				int		nYear				= dt.Year;
				int		nMonth				= dt.Month;
				int		nDay				= dt.Day;

				// Today's date is only a carrier for the three parts. Values out of range throw,
				// and the message is returned rather than thrown.
				dt		= new System.DateTime(nYear, nMonth, nDay, iHour, iMinute, iSecond);

				sOut	= dt.ToString("HH:mm:ss");
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}

		// Converts a string "HH:MM:SS" to 3 integers
		public static string String2HHmmss(string sIn, out int iHour, out int iMinute, out int iSecond)
		{
			string		ss					= "";
			string		s;

			iHour		= 0;
			iMinute		= 0;
			iSecond		= 0;

			try
			{
				// Checks run in order and the first failure is returned. Outputs parsed before the
				// failure keep their values, and the rest stay 0.
				if (string.IsNullOrEmpty(sIn))
				{
					ss	= AOLLocalization.Properties.Resources.InputStringIsBlank;
					goto f10;
				}

				s		= sIn.Trim();
				if (s.Length <= 0)
				{
					// Just a empty line
					ss	= AOLLocalization.Properties.Resources.InputStringIsBlank;
					goto f10;
				}

				// Exactly three colon-separated fields are needed. "12:30" or "1:2:3:4" are
				// rejected.
				string [] H = s.Split(AOLConstants.CharArrayColon);
				if (H.Length != 3)
				{
					ss	= string.Format(AOLLocalization.Properties.Resources.InputStringMustBeInTheFormatOfHHMmSs, s);
					goto f10;
				}

				if (int.TryParse(H[0], out iHour) == false)
				{
					ss	= string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, H[0]);
					goto f10;
				}
				if (iHour < 0 || iHour > 23)
				{
					ss	= AOLLocalization.Properties.Resources.HourMustBeBetween0And23;
					goto f10;
				}

				if (int.TryParse(H[1], out iMinute) == false)
				{
					ss	= string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, H[1]);
					goto f10;
				}
				if (iMinute < 0 || iMinute > 59)
				{
					ss	= AOLLocalization.Properties.Resources.MinuteMustBeBetween0And59;
					goto f10;
				}

				if (int.TryParse(H[2], out iSecond) == false)
				{
					ss	= string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, H[2]);
					goto f10;
				}
				if (iSecond < 0 || iSecond > 59)
				{
					ss	= AOLLocalization.Properties.Resources.SecondMustBeBetween0And59;
					goto f10;
				}
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

f10:
			;
			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}

		// v16.65		The following function takes current time and formats it to a string like
		//				"20131029161208" to be used as a base string to append to an older DO Sweep
		//				Name and create a new DO Sweep Name
		public static string NowToLongIntegerString()
		{
			// Produces 14 digits, yyyyMMddHHmmss. For example 2013-10-29 16:12:08 gives
			// "20131029161208".
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace("-", "").Replace(":", "").Replace(" ", "");
		}

		// Converts a time in days to format of hh:mm:ss
		public static string DoubleToHHMMSS(double dTime, out string sHHMMSS)
		{
			string			ss					= "";
			DateTime		dt;

			sHHMMSS				= "";

			try
			{
			// v17.21
				dt				= DateTime.FromOADate((Int32) DateTime.Now.ToOADate() + dTime);

				sHHMMSS			= dt.ToLongTimeString();
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}

		// v17.21
		public static string DoubleToDateTime(double dTime, DoubleToDateTimeOptionEnum iOption, out DateTime dt)
		{
			string			ss					= "";
			long			min1Ticks			= TimeSpan.FromMinutes(1).Ticks;
			long			tm1					= 0;
			long			tm2;
			// If FromOADate throws, dt is left as the current time and the message is returned.
			dt									= System.DateTime.Now;

			try
			{
				dt						= DateTime.FromOADate(dTime);

				// To round with a precision of 1 minute, take out anything below 1 minute
				tm1						= dt.Ticks % min1Ticks;
				// Already multiple of 1 minute, no need for further adjust
				if (tm1 == 0)
				{
					goto f10;
				}

				// Round up to the next minute
				if (iOption == DoubleToDateTimeOptionEnum.RoundUpToNextMinute)
				{
					// This option moves any non-zero remainder up to the next minute. For example
					// 10:00:01 becomes 10:01:00.
					tm2					= min1Ticks - tm1;
					dt					= new DateTime(dt.Ticks + tm2);
				}
					// Take everything down to 1 minute precision
				else
				{
					// The other options drop the remainder. For example 10:00:59 becomes 10:00:00.
					dt					= new DateTime(dt.Ticks - tm1);
				}
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

f10:
			;
			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}

		// Create a [section] name string in the form of "20130324192301123  Optional-Additional part"
		public static string TimeAsFileFolderNameSuffix()
		{
			return TimeAsFileFolderNameSuffixWithSeparator("");
		}

		public static string TimeAsFileFolderNameSuffixWithSeparator(string sSeparator)
		{
			string			ss						= "";
			string			tt						= "";

			try
			{
				DateTime	dt						= DateTime.Now;

				// Gives yyyyMMdd, the separator, then HHmmssfff. With no separator the result is
				// 17 digits, e.g. "20130324192301123". The parser below expects this layout.
				tt	= dt.Year.ToString() + dt.Month.ToString("00") + dt.Day.ToString("00")
					+ sSeparator
					+ dt.Hour.ToString("00") + dt.Minute.ToString("00") + dt.Second.ToString("00") + dt.Millisecond.ToString("000");
			}
			catch (Exception exc)
			{
				ss			= exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(ss);
			}

			return tt;
		}

		public static string TimeAsFileFolderNameSuffixShort()
		{
			string			ss						= "";
			string			tt						= "";

			try
			{
				DateTime	dt						= DateTime.Now;

				// Only minute, second and milliseconds (9 digits). It repeats every hour.
				tt	= dt.Minute.ToString("00") + dt.Second.ToString("00") + dt.Millisecond.ToString("000");
			}
			catch (Exception exc)
			{
				ss			= exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(ss);
			}

			return tt;
		}

		// From a foldername string in the form of "20130324192301123  Optional-Additional part"
		// e.g 201303241923 to extract: Year/Month/Day/Hour/Minute/Second/MiniSecond
		public static string YYYYMMDDHHmmssMiniSecFromFolderNameSuffix(string sFolderNameSuffix,
					out int iYear, out int iMonth, out int iDay,
					out int iHour, out int iMinute, out int iSecond, out int iMinisecond)
		{
			string			ss				= "";
			string			tt;

			// -9999 marks fields not reached. A string that is too short throws in Substring, and
			// the message is returned.
			iYear				= -9999;
			iMonth				= -9999;
			iDay				= -9999;
			iHour				= -9999;
			iMinute				= -9999;
			iSecond				= -9999;
			iMinisecond			= -9999;

			try
			{
				// Fixed positions: 0-3 year, 4-5 month, 6-7 day, 8-9 hour, 10-11 minute, 12-13
				// second. For example "20130324192301123" gives 2013, 03, 24, 19, 23, 01, 123.
				tt			= sFolderNameSuffix.Substring(0, 4);
				if (int.TryParse(tt, out iYear) == false)
				{
					ss		= string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, tt);
					goto f10;
				}
				tt			= sFolderNameSuffix.Substring(4, 2);
				if (int.TryParse(tt, out iMonth) == false)
				{
					ss		= string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, tt);
					goto f10;
				}
				tt			= sFolderNameSuffix.Substring(6, 2);
				if (int.TryParse(tt, out iDay) == false)
				{
					ss		= string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, tt);
					goto f10;
				}

				// Hour
				tt			= sFolderNameSuffix.Substring(8, 2);
				if (int.TryParse(tt, out iHour) == false)
				{
					ss		= string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, tt);
					goto f10;
				}

				// Minute
				tt			= sFolderNameSuffix.Substring(10, 2);
				if (int.TryParse(tt, out iMinute) == false)
				{
					ss		= string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, tt);
					goto f10;
				}

				// Second
				tt			= sFolderNameSuffix.Substring(12, 2);
				if (int.TryParse(tt, out iSecond) == false)
				{
					ss		= string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, tt);
					goto f10;
				}

				// MiniSecond
				tt			= sFolderNameSuffix.Substring(14, 3);
				if (int.TryParse(tt, out iMinisecond) == false)
				{
					ss		= string.Format(AOLLocalization.Properties.Resources.CannotBeParsedAsAnInteger, tt);
					goto f10;
				}
			}
			catch (Exception exc)
			{
				ss			= exc.Message + "\r\n" + exc.StackTrace;
			}

f10:
			;
			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}

		// From a foldername string in the form of "20130324192301123 XXXXXXX"
		// e.g 201303241923 to do by DateTime.FromOADate
		public static string TimeFromFolderNameSuffix(string sFolderNameSuffix, out double dValue)
		{
			string			ss						= "";

			dValue				= 0;

			int			iYear;
			int			iMonth;
			int			iDay;
			int			iHour;
			int			iMinute;
			int			iSecond;
			int			iMinisecond;

			try
			{
				ss		= AOLTime.YYYYMMDDHHmmssMiniSecFromFolderNameSuffix(sFolderNameSuffix,
							out iYear, out iMonth, out iDay, out iHour, out iMinute, out iSecond, out iMinisecond);
				if (ss != "")
				{
					goto f10;
				}

				// Merge all parts back together into a DateTime
				DateTime	dt	= new DateTime(iYear, iMonth, iDay, iHour, iMinute, iSecond, iMinisecond);

				dValue	= dt.ToOADate();
			}
			catch (Exception exc)
			{
				ss			= exc.Message + "\r\n" + exc.StackTrace;
			}

f10:
			;
			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}


		// Convert a datetime value to a file name, in the form of 2016_05_26_08_05
		public static string ToConditionedDataFileName(DateTime dTime)
		{
			string						ss						= "";
			string						tt						= "";
			List<string>				sList					= new List<string>();

			try
			{
				// Format Yeah_Month_Day_Hour_Minute
				sList.Add(dTime.Year.ToString("0000"));
				sList.Add(dTime.Month.ToString("00"));
				sList.Add(dTime.Day.ToString("00"));
				sList.Add(dTime.Hour.ToString("00"));
				sList.Add(dTime.Minute.ToString("00"));

				tt					= string.Join("_", sList);
			}
			catch (Exception exc)
			{
				ss			= exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(ss);
			}

			return tt;
		}

		// Convert a string of form "2016_05_26_08_05" into a DateTime value
		public static string ConditionedDataFileNameToDateTime(string timeStr, out DateTime dateTime)
		{
			string				ss					= "";

			// On any failure dateTime stays the current time; callers must check the returned
			// message.
			dateTime				= System.DateTime.Now;
			try
			{
				// Exactly five underscore-separated fields are needed. Convert.ToInt32 throws on
				// non-numeric fields, and the message is returned.
				string[] sArray		= timeStr.Split(AOLConstants.CharArrayUnderBar);
				if (sArray.Length != 5)
				{
					ss				= string.Format(AOLLocalization.Properties.Resources.TimeFormatIsNotCorrectFiveFieldsAreExpected, timeStr);
					goto f10;
				}
				int yyyy			= Convert.ToInt32(sArray[0]);
				int MM				= Convert.ToInt32(sArray[1]);
                int dd              = Convert.ToInt32(sArray[2]);
                int HH              = Convert.ToInt32(sArray[3]);
                int mm              = Convert.ToInt32(sArray[4]);

                // Seconds are always 0 because the file name does not carry them.
                dateTime            = new DateTime(yyyy, MM, dd, HH, mm, 0);
			}
			catch (Exception exc)
			{
				ss			= exc.Message + "\r\n" + exc.StackTrace;
			}

f10:
			;
			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}


		/// <summary>
		/// v17.59 wait a given number of seconds, but keep the GUI alive
		/// Without this, the GUI would be unresponsive during the wait
		/// </summary>
		/// <returns></returns>
		public static string SimpleWait(int nSecondsToWait)
		{
			string			ss				= "";

			try
			{
				if (nSecondsToWait > 0)
				{
					// Four 250 ms sleeps per second. DoEvents runs between sleeps so the window
					// keeps handling messages. This allows re-entrant UI events during the wait.
					// Zero or negative waits return at once.
					int nLoop = 4 * nSecondsToWait;
					for (int	k = 0;k < nLoop; k++)
					{
						System.Threading.Thread.Sleep(250);
						System.Windows.Forms.Application.DoEvents();
					}
				}
			}
			catch (Exception exc)
			{
				ss			= exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss != "")
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}


		/// <param name="dtStartIn">Intended Start time</param>
		/// <param name="dtEndIn">Intended End time</param>
		/// <param name="lstEndDateTime">A sorted (in increasing time order) list of DateTime</param>
		/// <param name="dtStartActual">Actual Start time, which is the time in 'lstEndDateTime' found for 'dtStartIn'</param>
		/// <param name="dtEndActual">Actual End time, which is the time in 'lstEndDateTime' found for 'dtEndIn'</param>
		/// <param name="idxForStartActual">Index to 'dtStartActual'</param>
		/// <param name="idxForEndActual">Index to 'dtEndActual'</param>
		/// <returns></returns>
		public static string GetActualStartAndEndTime(
            DateTime dtStartIn, DateTime dtEndIn,
            List<DateTime>  lstEndDateTime,
            out DateTime dtStartActual, out DateTime dtEndActual,
			out int idxForStartActual, out int idxForEndActual
		)
		{
			string		ss						= "";

			// Outputs start as the inputs and the last index, so an early error still leaves them
			// defined.
			dtStartActual						= dtStartIn;
			dtEndActual							= dtEndIn;
			idxForStartActual					= 0;
			idxForEndActual						= 0;

			try
			{
				int nEndLimit					= lstEndDateTime.Count;
	// v17.50
				idxForEndActual					= nEndLimit - 1;

				if (nEndLimit == 0)
				{
					// May not be a problem
					ss			= AOLLocalization.Properties.Resources.EndDateTimeListIsEmpty;
					goto f10;
				}

				// An interval entirely before the first or after the last entry has no data. This
				// is reported as a message rather than an exception.
				if (dtEndIn < lstEndDateTime[0] || dtStartIn > lstEndDateTime[nEndLimit - 1])
				{
					// May not be a problem
					ss			= AOLLocalization.Properties.Resources.ThereIsNoRawDataForTheGivenTimeInterval;
					goto f10;
				}

				// A start at or before the first entry is clamped to index 0 without searching.
				if (dtStartIn <= lstEndDateTime[0])
				{
					dtStartActual	= lstEndDateTime[0];
					idxForStartActual = 0;
				}
				else
				{
					// BSearchIndex gives the first entry at or after dtStartIn, so the actual
					// start may be later than requested.
					ss		= AOLTime.BSearchIndex(
									dtStartIn,
									lstEndDateTime,
									out idxForStartActual);

					if (ss != "")
					{
						goto f10;
					}

					dtStartActual	= lstEndDateTime[idxForStartActual];
				}

				// An end at or beyond the last entry is clamped to the last index.
				if (dtEndIn >= lstEndDateTime[nEndLimit - 1])
				{
					dtEndActual		= lstEndDateTime[nEndLimit - 1];
					idxForEndActual = nEndLimit - 1;
				}
				else
				{
					// Also the first entry at or after dtEndIn, so the actual end can be later
					// than dtEndIn, never earlier.
					ss		= AOLTime.BSearchIndex(
									dtEndIn,
									lstEndDateTime,
									out idxForEndActual);

					if (ss != "")
					{
						goto f10;
					}

					dtEndActual		= lstEndDateTime[idxForEndActual];
				}
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

f10:
			;
			if (ss != "")
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}


		/// <summary>
		/// '*lstEndDateTime' - A sorted (in increasing time order) list of DateTime
		/// 'dtIn'			- data is supposed to be so that: 1st entry < 'dtIn' <= last entry
		/// 'idx' is the index of the first entry that is >= 'dtIn'
		///
		/// NOTE -- 'lstEndDateTime' is NOT zero based !
		///					- 1st entry is at offset 1
		///					- if 'dtIn' is before the entry at offset 1, 'idx' is 1
		/// </summary>
		/// <param name="dtIn"></param>
		/// <param name="lstEndDateTime"></param>
		/// <param name="idx"></param>
		/// <returns></returns>
		public static string BSearchIndex(DateTime dtIn, List<DateTime>  lstEndDateTime, out int idx)
		{
			string			ss				= "";
			int				nEnd;

			idx			= 0;

			try
			{
				nEnd						= lstEndDateTime.Count;
				// These texts are only used in the not-found message.
				string			startDT			= lstEndDateTime[0].ToString(RawdataDTFormat);
				string			endDT			= lstEndDateTime[nEnd - 1].ToString(RawdataDTFormat);
				string			inDT			= dtIn.ToString(RawdataDTFormat);

				int lf;
				int rt;
				int cur;
				int iter	= 0;

				// Handle some unwanted possibilities
				// v16.0
				if (dtIn < lstEndDateTime[1])
				{
					idx		= 1;
					goto f10;
				}

				// The loop keeps lf below dtIn and rt at or above it. It stops when they are
				// adjacent, and rt is then the answer.
				lf			= 0;
				rt			= nEnd - 1;

				while (true)
				{
					iter++;
					// Only two DateTime values left. Check if the right one is still >= 'dtIn'
					if (rt == (lf + 1))
					{
						if (dtIn <= lstEndDateTime[rt])
						{
							idx		= rt;
							goto f10;
						}

						ss		= string.Format(AOLLocalization.Properties.Resources.BinarySearchCouldNotFindTheIndexOnTheEndDateTimeListFirstLastForTheGivenDataTime,
							startDT, endDT, inDT);

						goto f10;
					}

					// Written as lf+(rt-lf)/2 so the midpoint cannot overflow.
					cur											= lf + (rt-lf) / 2;
					DateTime		dt2							= lstEndDateTime[cur];
					// An exact match returns at once, which also covers duplicate entries.
					if (dtIn == dt2)
					{
						idx		= cur;
						goto f10;
					}

					if (dtIn < dt2)
					{
						rt								= cur;
					}
					else
					{
						lf								= cur;
					}
				}
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

f10:
			;
			if (ss != "")
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}


		/// <summary>
		// v17.70 : To calculate in generic time unit
		/// </summary>
		/// <param name="dTime"></param> Time in 'sTimeUnits'
		/// <param name="sTimeUnits"></param> Time units
		/// <param name="dTimeInDays"></param> Converted time in days
		/// <returns></returns>
		public static string ConvertTimeToBeInDays(double dTime, string sTimeUnits, out double dTimeInDays)
		{
			return ConvertTimeToBeInDays(dTime, sTimeUnits, "seconds", "minutes", "hours", "days", "weeks", "months", "years", out dTimeInDays);
		}


		/// <summary>
		// v17.70 : To calculate in generic time unit
		/// </summary>
		/// <param name="dTime"></param> Time in 'sTimeUnits'
		/// <param name="sTimeUnits"></param> Time units
		/// <param name="dTimeInDays"></param> Converted time in days
		/// <returns></returns>
		public static string ConvertTimeToBeInDays(double dTime, string sTimeUnits,
			string sSeconds, string sMinutes, string sHours, string sDays, string sWeeks, string sMonths, string sYears,
			out double dTimeInDays)
		{
			string		ss					= "";

			// Results are in days, the unit of OLE dates.
			dTimeInDays						= 0;			// Spreadsheet unit must be days

			try
			{
				// Case-insensitive comparison of the unit names
				if (sTimeUnits.Equals(sSeconds, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeInDays				= dTime / 60.0 / 60.0 / 24.0;
				}
				else if (sTimeUnits.Equals(sMinutes, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeInDays				= dTime / 60.0  / 24.0;
				}
				else if (sTimeUnits.Equals(sHours, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeInDays				= dTime / 24.0;
				}
				else if (sTimeUnits.Equals(sDays, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeInDays				= dTime;
				}
				else if (sTimeUnits.Equals(sWeeks, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeInDays				= dTime * 7;
				}
				else if (sTimeUnits.Equals(sMonths, StringComparison.InvariantCultureIgnoreCase))
				{
					// A month is counted as 30.43668 days and a year as 365 days. No calendar is
					// used, so 2 months gives 60.87336 days.
					dTimeInDays				= dTime * 30.43668;
				}
				else if (sTimeUnits.Equals(sYears, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeInDays				= dTime * 365;
				}
				else
				{
					// An unknown unit leaves the output 0 and returns a message.
					ss				= string.Format(AOLLocalization.Properties.Resources.UnknownTimeUnitsEncountered, sTimeUnits);
					goto f10;

				}
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

f10:
			;
			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}


		/// <summary>
		// v17.70 : To calculate in generic time unit
		/// </summary>
		/// <param name="dTimeInSeconds"></param> Time in seconds
		/// <param name="sTimeUnits"></param> Time units
		/// <param name="dTimeOut"></param> Converted time in 'sTimeUnits'
		/// <returns></returns>
		public static string ConvertTimeFromSecondToTimeUnits(double dTimeInSeconds, string sTimeUnits, out double dTimeOut)
		{
			return ConvertTimeFromSecondToTimeUnits(dTimeInSeconds, sTimeUnits, "seconds", "minutes", "hours", "days", "weeks", "months", "years", out dTimeOut);
		}


		/// <summary>
		// v17.70 : To calculate in generic time unit
		/// </summary>
		/// <param name="dTimeInSeconds"></param> Time in seconds
		/// <param name="sTimeUnits"></param> Time units
		/// <param name="dTimeOut"></param> Converted time in 'sTimeUnits'
		/// <returns></returns>
		public static string ConvertTimeFromSecondToTimeUnits(
			double dTimeInSeconds, string sTimeUnits,
			string sSeconds, string sMinutes, string sHours, string sDays, string sWeeks, string sMonths, string sYears,
			out double dTimeOut)
		{
			string		ss					= "";

			dTimeOut						= 0;

			try
			{
				// Case-insensitive comparison of the unit names
				if (sTimeUnits.Equals(sSeconds, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeOut				= dTimeInSeconds;
				}
				else if (sTimeUnits.Equals(sMinutes, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeOut				= dTimeInSeconds / 60.0;
				}
				else if (sTimeUnits.Equals(sHours, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeOut				= dTimeInSeconds / 60.0 / 60.0;
				}
				else if (sTimeUnits.Equals(sDays, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeOut				= dTimeInSeconds / 60.0 / 60.0 / 24.0;
				}
				else if (sTimeUnits.Equals(sWeeks, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeOut				= dTimeInSeconds / 60.0 / 60.0 / 24.0 / 7.0;
				}
				else if (sTimeUnits.Equals(sMonths, StringComparison.InvariantCultureIgnoreCase))
				{
					// Uses the same 30.43668-day month and 365-day year as the conversion into
					// days. For example 86400 s is 1/30.43668 of a month.
					dTimeOut				= dTimeInSeconds / 60.0 / 60.0 / 24.0 / 30.43668;
				}
				else if (sTimeUnits.Equals(sYears, StringComparison.InvariantCultureIgnoreCase))
				{
					dTimeOut				= dTimeInSeconds / 60.0 / 60.0 / 24.0 / 365;
				}
				else
				{
					ss				= string.Format(AOLLocalization.Properties.Resources.UnknownTimeUnitsEncountered, sTimeUnits);
					goto f10;
				}
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

f10:
			;
			if (ss.Length > 0)
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}

		/// <summary>
		/// Wrapper around ConvertTimeFromSecondToTimeUnits(..) that accepts the units "sec", "min", "hr" and "day"
		/// and throws an exception on error instead of returning an error message
		/// </summary>
		/// <param name="dTimeInSeconds"></param>
		/// <param name="sTimeUnits"></param>
		/// <returns></returns>
		public static double SecondsToTargetTimeUnit(double dTimeInSeconds, string sTimeUnits)
		{
			string									ss								= "";
			// Stays 1e35 only if the call throws, and in that case an exception is raised anyway.
			double									dNormalizingFactor				= 1e35;

			try
			{
				// Short unit names are mapped onto the generic converter. Weeks, months and years
				// are given "" here.
				ss		= AOLTime.ConvertTimeFromSecondToTimeUnits(dTimeInSeconds, sTimeUnits, 
						"sec", "min", "hr", "day", "", "", "",
						out dNormalizingFactor);
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss != "")
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
				// Unlike most routines here, this one throws instead of returning the message.
				throw new Exception(ss);
			}

 			return dNormalizingFactor;
 		}


		/// <param name="lstDateTime"></param>	A sorted (in increasing time order) list of DateTime
		/// <param name="dtIn"></param>		Time to be matched
		/// <param name="bFoundMatchedDT"></param> Whether found a match
		/// <param name="idx"></param>		If matched, 'idx' is the index to the matched entry in 'lstDateTime'
		///								otherwise,
		///									'idx' is an index that yields >=  'dtIn'
		/// <returns></returns>
		public static string BSearchForMatch(List<DateTime>  lstDateTime, DateTime dtIn,
            out bool bFoundMatchedDT, out int idx)
		{
			string			ss						= "";
			int				nSize					= lstDateTime.Count;
			int				nLowest					= 0;
			int				nHighest				= nSize - 1;

			// The tolerance when find a match
			int				nMatchMaxIter			= 30000;
			// Any entry within 1 second of dtIn counts as a match, in both directions.
			TimeSpan		dtSpanTol				= new TimeSpan(0, 0, 1);

			bFoundMatchedDT						= false;
			idx									= -1;

			try
			{
				// Make sure 'dtIn' is within 'lstDateTime'
				nSize							= lstDateTime.Count;
				// Simple cases first
				if (Math.Abs((lstDateTime[0] - dtIn).TotalSeconds) < 1)
				{
					bFoundMatchedDT				= true;
					idx							= 0;

					goto f10;
				}

				if (Math.Abs((lstDateTime[nSize - 1] - dtIn).TotalSeconds) < 1)
				{
					bFoundMatchedDT				= true;
					idx							= nSize - 1;

					goto f10;
				}

				// Only values more than a second outside the range get the out-of-range message.
				if (dtIn < lstDateTime[0] || dtIn > lstDateTime[nSize - 1])
				{
					ss							= string.Format(AOLLocalization.Properties.Resources.InputDateTimeIsOutsideOfTheRangeOfTheDateTimeListTo,
													dtIn.ToString(AOLTime.RawdataDTFormat), lstDateTime[0].ToString(AOLTime.RawdataDTFormat), lstDateTime[nSize - 1].ToString(AOLTime.RawdataDTFormat));

					goto f10;
				}

				int nLeftIndex					= nLowest;
				int nRightIndex					= nHighest;
                int nCurIndex;
                DateTime curDT;
                int nIter						= 0;

				while (true)
				{
					// Is this value close to Right side enough?
					if (Math.Abs((lstDateTime[nRightIndex] - dtIn).TotalSeconds) < 1)
					{
						idx						= nRightIndex;
						bFoundMatchedDT			= true;

						goto f10;
					}

					// This has gone beyond tolerance times of search
					nIter++;
					// The iteration cap is a safeguard; halving needs only about log2(count)
					// steps.
					if (nIter > nMatchMaxIter)
					{
						ss						= string.Format(AOLLocalization.Properties.Resources.MaximumNumberOfIterationsExceeded, nMatchMaxIter.ToString());

						goto f10;
					}

					// Only two values left. 
					// Check Left value again and return either of them regardless how close they are to 'dtIn'
					if (nRightIndex == (nLeftIndex + 1))
					{
						// Is this value close to 'dtIn'enough?
						if (Math.Abs((lstDateTime[nRightIndex] - dtIn).TotalSeconds) < 1)
						{
							idx						= nRightIndex;
							bFoundMatchedDT			= true;

							goto f10;
						}

						// Is this value close to Left side enough?
						if (Math.Abs((lstDateTime[nLeftIndex]  - dtIn).TotalSeconds) < 1)
						{
							idx						= nLeftIndex;
							bFoundMatchedDT			= true;

							goto f10;
						}

						// Else just return RightIndex
						idx							= nRightIndex;
						goto f10;
					}

					nCurIndex							= nLeftIndex + (nRightIndex-nLeftIndex) / 2;
					curDT								= lstDateTime[nCurIndex];
					if (Math.Abs((curDT - dtIn).TotalSeconds) < 1)
					{
						idx								= nCurIndex;
						bFoundMatchedDT					= true;

						goto f10;
					}

					if (dtIn < curDT)
					{
						nRightIndex						= nCurIndex;
					}
					else
					{
						nLeftIndex						= nCurIndex;
					}
				}
			}
			catch (Exception exc)
			{
				ss          = exc.Message + "\r\n" + exc.StackTrace;
			}

f10:
			;
			if (ss != "")
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}


		// Returns a total DateTime range from a list of 'DateTime' list. i.e. find the smallest start time out of all
		// lists in 'lstDateTimeList' and largest end time out of all lists in 'lstDateTimeList'
		// 'lstDateTimeList'	- list of debug IM rawdata's DateTime. i.e. all values in the list are in ascending 
		//						  chronological order
		public static string GetCombinedStartEndTime(
			List<List<DateTime>>	lstDateTimeList,
			out DateTime					dtStart,
			out DateTime					dtEnd)
		{
			string				ss					= "";

			// Start and end begin at the extreme values, so the first list replaces both. With no
			// lists these sentinels are returned unchanged.
			dtStart									= System.DateTime.Now.AddYears(10);
			dtEnd									= System.DateTime.Now.AddYears(-49);

			int					nEnd;

			try
			{
				for (int j = 0; j < lstDateTimeList.Count; j++)
				{
					// Each list is assumed sorted, so only its first and last entries are read. An
					// empty inner list throws, and the message is returned.
					if (lstDateTimeList[j][0] < dtStart)
					{
						dtStart		= lstDateTimeList[j][0];
					}
					nEnd				= lstDateTimeList[j].Count - 1;
					if (lstDateTimeList[j][nEnd] > dtEnd)
					{
						dtEnd		= lstDateTimeList[j][nEnd];
					}
				}
			}
			catch (Exception exc)
			{
				ss				= exc.Message + "\r\n" + exc.StackTrace;
			}


			if (ss != "")
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}


		/// <param name="dt"></param> As a *LOCAL* DateTime
		/// <returns></returns>
		public static string DateTimeToStringWithMilliseconds(DateTime dt)
		{
			string				ss					= "";
			string				mSs					= "";

			try
			{
				// Milliseconds are not zero-padded, so 5 ms gives ".5", the same as 500 ms would.
				// Date and time use the current culture's default format.
				mSs = dt.ToString() + "." + dt.Millisecond.ToString();
			}
			catch (Exception exc)
			{
				ss			= exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss != "")
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
				throw new Exception(ss);
			}

			return mSs;
		}



		/// <param name="dTime"></param> Time of day as a fraction of a day, Date.Time OA format
		/// <returns></returns>
		public static string TimeToHMSms(double dTime, out int nHours, out int nMinutes, out int nSeconds, out int nMiliseconds)
		{
			string				ss					= "";

			nHours									=
			nMinutes								=
			nSeconds								= 
			nMiliseconds							= 0;

			try
			{
				// Today's whole-day number is added so that dTime is read as a time of day. Only
				// the time parts are kept.
				DateTime		dt					= DateTime.FromOADate((Int32) System.DateTime.Now.ToOADate() + dTime);

				nHours								= dt.Hour;
				nMinutes							= dt.Minute;
				nSeconds							= dt.Second;
				nMiliseconds						= dt.Millisecond;
			}
			catch (Exception exc)
			{
				ss									= exc.Message + "\r\n" + exc.StackTrace;
			}

			if (ss != "")
			{
				ss			= ss + "\r\nRoutine=" + System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().ToString();
			}

			return ss;
		}

	}
}
