using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using DorvaFen.Core.Attributes;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Interfaces.Providers;
using DorvaFen.Core.Interfaces.Scenario;

namespace DorvaFen.Core.Classes.Helpers
{
	/// <summary>
	/// Класс настроек конфигурации
	/// </summary>
	public static class ConfigurationManager
	{
		/// <summary>
		/// Сервис получения доступных для загрузки сборок
		/// </summary>
		private static IAssemblyProvider _assemblyProvider;
		
		/// <summary>
		/// Информация об устройствах
		/// </summary>
		private static IReadOnlyDictionary<string, HardwareInfo> _allDevicesInfo;

		/// <summary>
		/// Информация о параметрах устройств
		/// </summary>
		private static IReadOnlyDictionary<string, HardwareParametersInfo> _parametersInfo;

		/// <summary>
		/// Информация о сервисах
		/// </summary>
		private static IReadOnlyDictionary<string, ServiceInfo> _serviceInfo;

		/// <summary>
		/// Информация о параметрах условия
		/// </summary>
		private static IReadOnlyDictionary<string, IConditionParameter> _conditionParametersInfo;

		/// <summary>
		/// Информация о поддерживаемых действиях с устройствами
		/// </summary>
		private static IReadOnlyDictionary<string, HardwareActionsInfo> _actionsInfo;

		/// <summary>
		/// Информация об анализаторах изображений
		/// </summary>
		private static IReadOnlyDictionary<string, ImageAnalyzerInfo> _imageAnalyzersInfo;

		/// <summary>
		/// Информация о параметрах анализаторов изображений
		/// </summary>
		private static IReadOnlyDictionary<string, ImageAnalyzerParametersInfo> _imageAnalyzerParametersInfo;

		/// <summary>
		/// Информация о провайдерах для формирования отчетов
		/// </summary>
		private static IReadOnlyDictionary<string, DbReportProviderInfo> _dbReportProvidersInfo;

		/// <summary>
		/// Язык локализации текущей системы
		/// </summary>
		public static Locales CurrentSystemLocale => Locales.Ru;

		/// <summary>
		/// Информация об устройствах
		/// </summary>
		public static IReadOnlyDictionary<string, HardwareInfo> AllDevicesInfo => _allDevicesInfo ?? (_allDevicesInfo =
                                                         FindAttributesTypesInfo<HardwareAttribute, HardwareInfo>(
						(attr, t) => new HardwareInfo(t, attr.Type, attr.Name, attr.ConditionParamsGuids)));

		/// <summary>
		/// Информация о параметрах устройств
		/// </summary>
		public static IReadOnlyDictionary<string, HardwareParametersInfo> ParametersInfo =>
                                                            _parametersInfo ?? (_parametersInfo =
                                                                FindAttributesTypesInfo<HardwareParametersAttribute, HardwareParametersInfo>(
									(attr, t) => new HardwareParametersInfo(t, attr.Type, attr.SupportedHardwareTypes)));

		/// <summary>
		/// Информация о камерах
		/// </summary>
		public static IDictionary<string, HardwareInfo> CameraInfo =>
                                AllDevicesInfo.ToDictionaryWhere(p => p.Value.DeviceType == ObjectType.Camera);
		
		/// <summary>
		/// Информация о датчиках
		/// </summary>
		public static IDictionary<string, HardwareInfo> SensorInfo =>
                                AllDevicesInfo.ToDictionaryWhere(p => p.Value.DeviceType == ObjectType.Sensor);

		/// <summary>
		/// Информация о контроллерах
		/// </summary>
		public static IDictionary<string, HardwareInfo> ControllerInfo =>
                                AllDevicesInfo.ToDictionaryWhere(p => p.Value.DeviceType == ObjectType.Controller);

		/// <summary>
		/// Информация о сервисах
		/// </summary>
		public static IReadOnlyDictionary<string, ServiceInfo> ServiceInfo =>
                                                        _serviceInfo ?? (_serviceInfo =
                                                            FindAttributesTypesInfo<ServiceAttribute, ServiceInfo>(
								(attr, t) => new ServiceInfo(t, attr.Description, attr.SupportedTargets,
                                        attr.SupportedExecutionParameters)));

		/// <summary>
		/// Информация о параметрах условий
		/// </summary>
		public static IReadOnlyDictionary<string, IConditionParameter> ConditionParametersInfo =>
                                                            _conditionParametersInfo ?? (_conditionParametersInfo =
                                                                FindAttributesTypesInfo<ConditionParameterAttribute, IConditionParameter>(
									(attr, t) => t.GetConstructor(Type.EmptyTypes)?.Invoke(new object[] {}) as IConditionParameter));

		/// <summary>
		/// Информация о действиях
		/// </summary>
		public static IReadOnlyDictionary<string, HardwareActionsInfo> ActionsInfo =>
                                                            _actionsInfo ?? (_actionsInfo =
                                                                FindAttributesTypesInfo<HardwareActionsAttribute, HardwareActionsInfo>(
									(attr, t) => new HardwareActionsInfo(t, attr.SupportedHardwareTypes)));

		/// <summary>
		/// Информация об анализаторах изображений
		/// </summary>
		public static IReadOnlyDictionary<string, ImageAnalyzerInfo> ImageAnalyzersInfo =>
                                                                _imageAnalyzersInfo ?? (_imageAnalyzersInfo =
                                                                    FindAttributesTypesInfo<ImageAnalyzerAttribute, ImageAnalyzerInfo>(
									(attr, t) => new ImageAnalyzerInfo(t, attr.Name)));

		/// <summary>
		/// Информация о параметрах анализаторов изображений
		/// </summary>
		public static IReadOnlyDictionary<string, ImageAnalyzerParametersInfo> ImageAnalyzerParametersInfo =>
                                                                               _imageAnalyzerParametersInfo ?? (_imageAnalyzerParametersInfo =
                                                                                   FindAttributesTypesInfo<ImageAnalyzerParametersAttribute, ImageAnalyzerParametersInfo>(
									  (attr, t) => new ImageAnalyzerParametersInfo(t, attr.SupportedAnalyzerTypes)));

		/// <summary>
		/// Информация о провайдере создания отчетов
		/// </summary>
		public static IReadOnlyDictionary<string, DbReportProviderInfo> DbReportProvidersInfo =>
                                                                        _dbReportProvidersInfo ?? (_dbReportProvidersInfo =
                                                                            FindAttributesTypesInfo<DbReportFormatterAttribute, DbReportProviderInfo>(
									(attr, t) => new DbReportProviderInfo(t, attr.Format)));

		/// <summary>
		/// Получить все драйвера для внешнего ПО
		/// </summary>
		/// <returns></returns>
		public static IList<Assembly> GetExternalAssemblies()
		{
			// Lazy initialization with no locking. Concurrent first calls can each create a
			// provider and run the loads. This runs at most once per process in the
			// single-threaded case, and every Find* scan reaches this point.
			if (_assemblyProvider == null)
			{
				// External assemblies are looked for next to this assembly's file. That is not
				// always the process's working directory.
				_assemblyProvider = new AssemblyProvider(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

				// Загрузим драйвера для внешнего ПО на устройства
				ExternalAssemblyAggregationHelper.TryLoadByType(_assemblyProvider,
										ExternalAssemblyType.Hardware);

				// Загрузим драйвера для внешнего ПО на сервисы
				ExternalAssemblyAggregationHelper.TryLoadByType(_assemblyProvider,
										ExternalAssemblyType.Service);
				
				// Загрузим анализаторы изображений
				ExternalAssemblyAggregationHelper.TryLoadByType(_assemblyProvider,
										ExternalAssemblyType.ImageAnalyzer);

				// Загрузим провайдеры для формирования отчетов
				ExternalAssemblyAggregationHelper.TryLoadByType(_assemblyProvider,
										ExternalAssemblyType.DbReportFormatter);
			}

			// Only assemblies loaded through the provider are returned. FindAttributesTypesInfo
			// merges them with the domain's assemblies.
			return _assemblyProvider.LoadedAssemblies;
		}

		/// <summary>
		/// Получить параметры условий для датчика/камеры
		/// </summary>
		/// <param name="guid">Гуид датчика/камеры</param>
		/// <returns></returns>
		public static IEnumerable<IConditionParameter> GetConditionParamForDevice(string guid)
		{
			// An unknown guid gives a default pair with a null Value, and so no parameters.
			var dev = AllDevicesInfo.FirstOrDefault(p => p.Key == guid).Value;

			// The result is lazy and reads ConditionParametersInfo at enumeration time. Each
			// device lists condition parameters by guid in SupportedConditionParams.
			return ConditionParametersInfo
				.Where(i => dev != null && dev.SupportedConditionParams.Contains(i.Key)).Select(i => i.Value);
		}

		/// <summary>
		/// Получить поддерживаемые параметры условий для списка устройств
		/// </summary>
		/// <param name="guidCollection"></param>
		/// <returns></returns>
		public static IDictionary<string, IEnumerable<IConditionParameter>> GetConditionParamsForDevices(IEnumerable<string> guidCollection)
		{
			// Guids that match no known device are skipped silently. Each inner sequence is lazy
			// and is evaluated again on every enumeration.
			return AllDevicesInfo
				.Where(p => guidCollection.Contains(p.Key))
				.ToDictionary(p => p.Key,
								p => ConditionParametersInfo.Where(i => p.Value.SupportedConditionParams.Contains(i.Key))
											.Select(i => i.Value));
		}

		/// <summary>
		/// Получить объект устройства, на базе которого создается объект для отображения на канвасе
		/// </summary>
		/// <param name="systemId">Идентификатор системы</param>
		/// <param name="guid">Гуид устройства</param>
		/// <param name="location">Местоположение устройства на кэнвасе</param>
		/// <returns></returns>
		public static BasicDevice GetBasicDeviceReference(int systemId, string guid, int location)
		{
		    return InspectionDevice.GetBasicDevice(systemId, guid, location);
		}

		/// <summary>
		/// Получить поддерживаемые сервисы для системы
		/// </summary>
		/// <param name="systemId"></param>
		/// <returns></returns>
		public static IDictionary<BasicDevice, Dictionary<string, ServiceInfo>> GetSupportedServices(int systemId)
		{
			// The indexer throws KeyNotFoundException for a service guid that was not found by the
			// attribute scan. A duplicate guid within one device's list makes the inner
			// ToDictionary throw.
			return InspectionDevice.GetSupportedServices(systemId)
				.ToDictionary(p => p.Key,
								p => p.Value.ToDictionary(guid => guid, guid => ServiceInfo[guid]));
		}

		/// <summary>
		/// Получить локаль типов типов устройств, типов условий, типов сервисов
		/// </summary>
		/// <param name="localizableObjects">Коллекция объектов, имеющих атрибут LocalName</param>
		/// <typeparam name="T">Тип объекта</typeparam>
		/// <returns></returns>
		public static IEnumerable<KeyValuePair<int, string>> GetLocaleInformation<T>(IEnumerable<T> localizableObjects)
		{
			// ToDictionary is keyed by the integer value, so a repeated input value throws
			// ArgumentException before the Distinct step. Entries with no name for the current
			// locale are dropped. ChangeType to Int32 suits enums with an int-sized underlying
			// type.
			return localizableObjects.ToDictionary(value => (int) Convert.ChangeType(value, TypeCode.Int32),
								value =>
									(value.GetType()
															.GetField(value.ToString())
															.GetCustomAttributes(typeof(LocalNameAttribute), false)
															.FirstOrDefault(a => a is LocalNameAttribute b && b.Locale == CurrentSystemLocale) as
										LocalNameAttribute)?.Name)
									.Where(p => p.Value != null).Distinct();
		}

		/// <summary>
		/// Получить локаль типа отчета
		/// </summary>
		/// <param name="localizableObject"></param>
		/// <returns></returns>
		public static KeyValuePair<int, string> GetLocaleInformation(this Enum localizableObject)
		{
			// Reads the LocalName attribute whose Locale equals CurrentSystemLocale from the enum
			// field named by ToString(). A combined flags value or an undefined number has no such
			// field, so GetField returns null and the call throws. A field without an attribute
			// for the current locale gives the default pair, which is 0 and null.
			if (localizableObject.GetType()
									.GetField(localizableObject.ToString())
									.GetCustomAttributes(typeof(LocalNameAttribute), false)
									.FirstOrDefault(a => a is LocalNameAttribute b && b.Locale == CurrentSystemLocale) is LocalNameAttribute attr)
			{
				// A null attribute name becomes an empty string, so the Value in the result is
				// never null for a found attribute.
				return new KeyValuePair<int, string>(Convert.ToInt32(localizableObject), attr.Name ?? string.Empty);
			}
			// Returning a default pair (0, null) marks "no localized name".
			// GetEnumValueByLocalizedName depends on this.
			return new KeyValuePair<int, string>();
		}

		/// <summary>
		/// Получить значение enum'а по локализованному наименованию
		/// </summary>
		/// <param name="localizedName">Локализованное наименование</param>
		/// <typeparam name="T">Тип Enum</typeparam>
		/// <returns></returns>
		public static T GetEnumValueByLocalizedName<T>(string localizedName) where T : Enum
		{
			// If no value matches, default(T) is returned, which is the enum's zero value. That
			// result cannot be told apart from a real match on zero.
			var retVal = default(T);
			foreach (T val in Enum.GetValues(typeof(T)))
			{
				// The first value in Enum.GetValues order wins when several values share one
				// localized name. A value with no localized name yields a null Value and is passed
				// over.
				if (GetLocaleInformation(val).Value?.Equals(localizedName) == true)
				{
					retVal = val;
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Найти атрибуты и соответствующие им типы
		/// </summary>
		/// <typeparam name="TAttribute">Тип атрибута</typeparam>
		/// <typeparam name="TTypeInfo">Тип ответа</typeparam>
		/// <param name="processAttrubuteDataFunc">Дополнительный способ обработки данных атрибута</param>
		/// <returns></returns>
		private static IReadOnlyDictionary<string, TTypeInfo> FindAttributesTypesInfo<TAttribute, TTypeInfo>(Func<TAttribute, Type, TTypeInfo> processAttrubuteDataFunc)
								where TAttribute : class, IGuidAttribute =>
			new ReadOnlyDictionary<string, TTypeInfo>(
									AppDomain.CurrentDomain.GetAssemblies()
																.Union(GetExternalAssemblies())
																.SelectMany(s => s.GetTypes()).ToDictionary(t => t,
																					t => t.GetCustomAttributes(typeof(TAttribute), true)
																							.FirstOrDefault() as TAttribute)
																.Where(p => p.Value != null)
																.ToDictionary(p => p.Value.Guid, p => processAttrubuteDataFunc.Invoke(p.Value,p.Key)));
	}
}
