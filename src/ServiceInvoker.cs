/*
 * Wraps each service call with three static event hooks. ServiceDoingEvent fires synchronously
 * before the call, ServiceExceptionEvent fires when the call throws, and ServiceDoneEvent fires
 * from a finally block whether or not the call succeeded. The exception and done events are
 * dispatched through BeginInvoke on each subscriber separately, so those handlers run
 * asynchronously and do not hold up the caller. After the exception event, HandleException logs
 * the failure unless it is one of three login-type messages, then rethrows it wrapped, so a failed
 * call never returns a value. The events are static, so subscribers see calls from every sender.
 */
using System;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.Basics.Library;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    public delegate void ServiceDoingEventHandler(object sender, ServiceEventArgs e);
    public delegate void ServiceDoneEventHandler(object sender, ServiceEventArgs e);
    public delegate void ServiceExceptionEventHandler(object sender, ServiceEventArgs e); 
    /// <summary>
    /// 服务调用类
    /// </summary>
    public class ServiceInvoker
    {
        public static event ServiceDoingEventHandler ServiceDoingEvent;
        public static event ServiceDoneEventHandler ServiceDoneEvent;
        public static event ServiceExceptionEventHandler ServiceExceptionEvent;

        /// <summary>
        /// 服务调用 ，无返回值
        /// </summary>
        /// <param name="sender">调用者</param>
        /// <param name="serviceInvocation">服务与方法</param>
        public static void Invoke(object sender, Action serviceInvocation)
        {
            ServiceEventArgs e = new ServiceEventArgs();
            e.Sender = sender; //调用者
            // ServiceName is whatever the sender's ToString() returns, and MethodName is the name
            // of the delegate's target method.
            e.ServiceName = sender.ToString(); //服务名
            e.MethodName = serviceInvocation.Method.Name; //服务调用的方法名
            BeginInvoke(e);
            try
            {
                serviceInvocation(); //调用方法,远程服务在这里调用
            }
            catch (Exception ex)
            {
                e.Exception = ex;
                InvokeException(e);
                // Every path through HandleException ends in a throw, so control passes to the
                // finally block and then out to the caller.
                HandleException(e); //调用服务时的异常处理机制
            }
            finally
            {
                EndInvoke(e);
            }
        }

        /// <summary>
        /// 调用服务
        /// </summary>
        /// <typeparam name="TResult">返回类型</typeparam>
        /// <param name="sender">调用该服务的对象</param>
        /// <param name="serviceInvocation">服务调用，形如：() => myService.A();</param>
        /// <returns>TResult</returns>
        public static TResult Invoke<TResult>(object sender, Func<TResult> serviceInvocation)
        {
            ServiceEventArgs e = new ServiceEventArgs();
            e.Sender = sender;
            e.ServiceName = sender.ToString();
            e.MethodName = serviceInvocation.Method.Name;
            BeginInvoke(e);

            // result holds default(TResult) only until the call returns; on failure the wrapped
            // exception leaves before the return statement is reached.
            TResult result = default(TResult);
            try
            {
                result = serviceInvocation();
            }
            catch (Exception ex)
            {
                e.Exception = ex;
                InvokeException(e);
                HandleException(e);
            }
            finally
            {
                EndInvoke(e);
            }

            return result;
        }

        /// <summary>
        /// 调用服务
        /// </summary>       
        /// <param name="sender">调用该服务的对象</param>
        /// <param name="serviceInvocation">服务调用，形如：() => myService.A();</param>
        /// <returns>ServiceResultEntity</returns>
        public static ServiceResultEntity Invoke(object sender, Func<ServiceResultEntity> serviceInvocation)
        {
            // Same flow as Invoke<TResult>; a call written with an explicit type argument, such as
            // Invoke<ServiceResultEntity>(...), binds to the generic overload instead of this one.
            ServiceEventArgs e = new ServiceEventArgs();
            e.Sender = sender;
            e.ServiceName = sender.ToString();
            e.MethodName = serviceInvocation.Method.Name;
            BeginInvoke(e);

            ServiceResultEntity result = null;
            try
            {
                result = serviceInvocation();
            }
            catch (Exception ex)
            {
                e.Exception = ex;
                InvokeException(e);
                HandleException(e);
            }
            finally
            {
                EndInvoke(e);
            }

            return result;
        }


        /// <summary>
        /// 调用开始事件处理
        /// </summary>
        /// <param name="eventArgs"></param>
        public static void BeginInvoke(ServiceEventArgs eventArgs)
        {
            // The doing event runs on the calling thread before the try block, so a handler that
            // throws here stops the call before the service method runs.
            if (ServiceDoingEvent != null)
                ServiceDoingEvent(eventArgs.Sender, eventArgs);
        }


        /// <summary>
        /// 调用产生异常事件处理
        /// </summary>
        /// <param name="eventArgs">异常</param>
        public static void InvokeException(ServiceEventArgs eventArgs)
        {
            // Each handler in the invocation list is started separately with BeginInvoke and no
            // callback, so it runs on a thread-pool thread and its exceptions are not observed
            // here; every handler gets the same ServiceEventArgs object.
            if (ServiceExceptionEvent != null)
                foreach (ServiceExceptionEventHandler handler in ServiceExceptionEvent.GetInvocationList())
                    handler.BeginInvoke(
                    eventArgs.Sender,//调用者对象
                    eventArgs,//服务类 和服务方法名等一些信息
                    null,
                    null);
        }


        /// <summary>
        /// 服务都会进行该方法调用
        /// </summary>
        /// <param name="eventArgs">服务调用之后的情况</param>
        public static void EndInvoke(ServiceEventArgs eventArgs)
        {
            //调用OnServiceDone事件方法
            if (ServiceDoneEvent != null)
            {
                // Done handlers are dispatched the same way and receive the same args instance,
                // with Exception set if the call failed.
                foreach (ServiceDoneEventHandler handler in ServiceDoneEvent.GetInvocationList())
                    handler.BeginInvoke(
                    eventArgs.Sender,//调用者对象
                    eventArgs, //服务类 和服务方法名等一些信息
                    null,
                    null);
            }
        }

        public static void HandleException(ServiceEventArgs eventArgs)
        {
            // A message containing LoginInfoError, RepeatLogin or LicInfoError is wrapped and
            // rethrown without logging; every other error is logged first, together with the
            // caller's user info.
            string error = eventArgs.Exception.Message;
            //登录错误等（不做处理）
            if (error.Contains("LoginInfoError") || error.Contains("RepeatLogin") || error.Contains("LicInfoError"))
            {
                //需要客户端确认的异常
                throw new Exception(eventArgs.MethodName, eventArgs.Exception);
            }
            else
            {
                string userInfo = null;
                if (eventArgs.Sender is ServicesBase)
                {
                    ServicesBase s = eventArgs.Sender as ServicesBase;

                    if (s != null)
                    {
                        if (s.SUserInfo != null)
                        {
                            // The user info is serialized to JSON and placed before the method
                            // name in the logged text; it stays null when the sender is not a
                            // ServicesBase or has no SUserInfo.
                            userInfo = JsonHelper.ToJson(s.SUserInfo) + Environment.NewLine;
                        }
                    }
                }
                //记录日志
                OutputLog.TraceLog(LogPriority.Error, eventArgs.Sender.ToString(), userInfo + eventArgs.MethodName, eventArgs.Exception.ToString(), LocalPath.LogExePath);
                // The new exception's Message is the method name, and the original exception is
                // kept as its InnerException.
                throw new Exception(eventArgs.MethodName, eventArgs.Exception);
            }
        }
    }
}
