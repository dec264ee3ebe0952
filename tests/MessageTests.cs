/*
 * Checks controller messages both ways. The raw controller's SendMessage queues a message and
 * raises its event; the wrapper's GetMessage hands out the oldest one as a disposable message, and
 * OnMessage handlers have each one pushed to them. xUnit makes a new instance for each test, so
 * each test starts with a new engine, one controller named "RC" and that controller's raw object
 * in _device. Tracked reads the wrapper's private list of weak references to the disposable
 * messages it made, to show when one is dropped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ORiN2.interop.CAO;
using ORiN2.ManagedCAO;
using Xunit;

namespace ManagedCAO.Tests
{
	/// <summary>
	/// Messages that a controller sends: read through GetMessage, or pushed to OnMessage handlers.
	/// </summary>
	public class MessageTests
	{
		readonly CCaoEngine _engine = new CCaoEngine();
		readonly CCaoController _rc;
		readonly CaoController _device;

		public MessageTests()
		{
			_rc = Wrapper.AddController(_engine);
			_device = Wrapper.Field<CaoController>(_rc, "_rawCaoController");
		}

		List<GenericsWeakReference<CCaoDisposableMessage>> Tracked
		{
			get { return Wrapper.Field<List<GenericsWeakReference<CCaoDisposableMessage>>>(_rc, "_createdMessageList"); }
		}

		[Fact]
		public void PolledMessageIsReadRepliedToAndReleasedOnDispose()
		{
			DateTime before = DateTime.Now;
			// The first message sent gets serial number 1, since the raw controller counts from 0.
			_device.SendMessage(101, "Overheat", 75.5);

			CCaoDisposableMessage message = _rc.GetMessage();

			Assert.Equal(101, message.Number);
			Assert.Equal("Overheat", message.Description);
			Assert.Equal(75.5, message.Value);
			Assert.Equal(1, message.SerialNumber);
			// Source is the sending controller's name, "RC" from Wrapper.AddController.
			Assert.Equal("RC", message.Source);
			Assert.Equal(Environment.MachineName, message.Destination);
			Assert.InRange((DateTime)message.DateTime, before, DateTime.Now);
			message.Reply("ack");
			// Reply reaches the raw controller as a recorded call of "Reply", the serial number
			// and the data.
			Assert.Equal(new object[] { "Reply", 1, "ack" }, _device.Calls[0]);
			message.Clear();
			Assert.Null(message.Value);
			Assert.Single(Tracked);

			// Dispose releases the message and drops it from the tracked list.
			message.Dispose();

			Assert.Throws<NullReferenceException>(() => message.Number);
			Assert.Empty(Tracked);
		}

		[Fact]
		public void GetMessageWithNothingSentThrowsAndTracksNothing()
		{
			// With nothing queued the raw GetMessage throws, and no message is tracked.
			Assert.Throws<COMException>(() => _rc.GetMessage());

			Assert.Empty(Tracked);
		}

		[Fact]
		public void MessageDisposedAfterTheEngineIsHarmless()
		{
			_device.SendMessage(1, "late", null);
			CCaoDisposableMessage message = _rc.GetMessage();

			// Disposing the engine releases the message first; the message's own Dispose
			// afterwards must not throw.
			_engine.Dispose();
			Assert.Throws<NullReferenceException>(() => message.Number);

			message.Dispose();
		}

		[Fact]
		public void EachHandlerGetsThePushedMessageWhichIsReleasedAfterThem()
		{
			List<string> got = new List<string>();
			CCaoMessage seen = null;
			OnMesssageEventHandler first = (sender, e) =>
			{
				Assert.Same(_rc, sender);
				seen = e.Message;
				got.Add("first " + e.Message.SerialNumber + " " + e.Message.Description + " " + e.Message.Source);
			};
			OnMesssageEventHandler second = (sender, e) => got.Add("second " + e.Message.Number + " " + e.Message.Value);
			_rc.OnMessage += first;
			_rc.OnMessage += second;

			_device.SendMessage(7, "Door open", "Gate1");

			// Handlers run in the order they were attached, and both get the same message.
			Assert.Equal(new[] { "first 1 Door open RC", "second 7 Gate1" }, got);
			// The pushed message is released once the handlers return.
			Assert.Throws<NullReferenceException>(() => seen.Number);

			_rc.OnMessage -= first;
			_rc.OnMessage -= second;
			// Removing the last handler unhooks the raw event, so message 8 is still queued but
			// reaches no handler.
			Assert.Null(Wrapper.Field<CaoMessageEventHandler>(_device, "OnMessage"));
			_device.SendMessage(8, "unheard", null);
			Assert.Equal(2, got.Count);
		}

		[Fact]
		public void HookStaysForOtherHandlersAndAThrowingHandlersMessageIsReleased()
		{
			CCaoMessage seen = null;
			OnMesssageEventHandler throwing = (sender, e) =>
			{
				seen = e.Message;
				throw new InvalidOperationException("handler failed");
			};
			_rc.OnMessage += throwing;

			// Removing a handler that was never attached changes nothing and isn't counted, so the
			// hook stays for the throwing handler.
			_rc.OnMessage -= (sender, e) => { };

			// The handler's exception comes out of SendMessage, and the message it saw is still
			// released.
			Assert.Throws<InvalidOperationException>(() => _device.SendMessage(1, "fault", null));
			Assert.Throws<NullReferenceException>(() => seen.Number);
		}

		[Fact]
		public void DisposingTheEngineRemovesTheHandlersStillAttached()
		{
			_rc.OnMessage += (sender, e) => { };
			_rc.OnMessage += (sender, e) => { };

			// Disposing the engine detaches the wrapper's handlers and unhooks the raw event.
			_engine.Dispose();

			Assert.Null(Wrapper.Field<CaoMessageEventHandler>(_device, "OnMessage"));
			Assert.Null(Wrapper.Field<OnMesssageEventHandler>(_rc, "_internalOnMessageEvent"));
		}
	}
}
